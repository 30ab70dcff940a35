/*
 * Gives DockPanelSuite a theme it will display: the constructor builds the library's internal
 * default theme by reflection, copies every factory of its extender onto this theme's extender,
 * and then replaces only the pane strip and caption factories with the nested Strip and Caption
 * classes. Apply must be called on each DockPanel, because it also reorders the panel's children
 * after the theme is set. Strip lays out tabs left to right from x = 0 with no scrolling, and
 * Caption draws the pane title with a close box at its right end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DorteRel
{
    /// <summary>
    /// Docking theme: DockPanelSuite shows no content until DockPanel.Theme is set to something other
    /// than its internal DefaultTheme. The non-visual factories are taken from that DefaultTheme; the
    /// tab strips and pane captions, which it leaves undrawn, are drawn here.
    /// </summary>
    public class MonoTheme : ThemeBase
    {
        public MonoTheme()
        {
            // DefaultTheme is not public, so it is found by its full type name and created through
            // its non-public constructor (the true argument).
            ThemeBase def = (ThemeBase)Activator.CreateInstance(
                typeof(DockPanel).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme"), true);
            // Copies each public property of the default extender, such as every factory the
            // library needs, so nothing is left unset before two of them are replaced below.
            foreach (var p in typeof(DockPanelExtender).GetProperties())
                p.SetValue(Extender, p.GetValue(def.Extender, null), null);
            // These two assignments must come after the copy loop, or the copy would overwrite
            // them with the default factories.
            Extender.DockPaneStripFactory = new StripFactory();
            Extender.DockPaneCaptionFactory = new CaptionFactory();
        }

        /// <summary>
        /// Sets the theme on a DockPanel and sends the full-size auto-hide strip behind the panes
        /// (X11 has no child-window regions, so it would hide them).
        /// </summary>
        public static void Apply(DockPanel dock)
        {
            dock.Theme = new MonoTheme();
            // Only the first auto-hide strip among the panel's direct children is moved; the loop
            // stops there.
            foreach (Control c in dock.Controls)
                if (c is AutoHideStripBase) { c.SendToBack(); break; }
        }

        class StripFactory : DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new Strip(pane); }
        }

        class CaptionFactory : DockPanelExtender.IDockPaneCaptionFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new Caption(pane); }
        }

        class Strip : DockPaneStripBase
        {
            /// <summary>
            /// TabHeight is also the strip height that MeasureHeight reports.
            /// </summary>
            const int TabHeight = 22, TabWidth = 110;
            public Strip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            }
            protected override int MeasureHeight() { return TabHeight; }
            /// <summary>
            /// Every tab is always laid out from the left edge with no scrolling, so making a tab
            /// visible only needs a repaint.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { Invalidate(); }
            /// <summary>
            /// Example: a 300 px strip with 5 tabs gives 300/5 = 60 px each; with 2 tabs, 150 is
            /// capped at 110; with 10 tabs, 30 is raised to 40, so the tabs then reach past the
            /// strip's right edge.
            /// </summary>
            protected override Rectangle GetTabBounds(Tab tab)
            {
                // Tabs share the strip's width when they do not all fit at full width.
                int width = Math.Min(TabWidth, Math.Max(40, Width / Math.Max(1, Tabs.Count)));
                return new Rectangle(Tabs.IndexOf(tab) * width, 0, width, TabHeight);
            }
            /// <summary>
            /// Returns the index of the first tab whose bounds hold the point, or -1 when none
            /// does.
            /// </summary>
            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point)) return i;
                return -1;
            }
            /// <summary>
            /// The outline is the whole pane's client area in screen coordinates, whatever the
            /// index is.
            /// </summary>
            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(DockPane.RectangleToScreen(DockPane.ClientRectangle));
                return path;
            }
            protected override void OnRefreshChanges() { Invalidate(); }
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                for (int i = 0; i < Tabs.Count; i++)
                {
                    Rectangle r = GetTabBounds(Tabs[i]);
                    // The active content's tab is filled with the window colour, and the others
                    // with the lighter control colour.
                    bool active = DockPane.ActiveContent == Tabs[i].Content;
                    e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.ControlLight, r);
                    // One pixel is taken off the width and height so that the right and bottom
                    // border lines fall inside r.
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, Tabs[i].Content.DockHandler.TabText, Font, r, SystemColors.ControlText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }

        class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            }
            /// <summary>
            /// 20 px matches the height of the 20×20 close box.
            /// </summary>
            protected override int MeasureHeight() { return 20; }
            protected override void OnRefreshChanges() { Invalidate(); }
            // The close button at the caption's right end closes (or hides) the pane's content.
            Rectangle CloseBounds { get { return new Rectangle(Width - 20, 0, 20, 20); } }
            protected override void OnMouseDown(MouseEventArgs e)
            {
                // Only a left click inside the close box closes the content; every other press
                // goes on to the base handler.
                if (e.Button == MouseButtons.Left && CloseBounds.Contains(e.Location)) DockPane.CloseActiveContent();
                else base.OnMouseDown(e);
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(DockPane.IsActivated ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, ClientRectangle);
                // The title is clipped at the close box's left edge so it never runs under the ×.
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, Rectangle.FromLTRB(0, 0, CloseBounds.Left, Height), SystemColors.ActiveCaptionText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(e.Graphics, "×", Font, CloseBounds, SystemColors.ActiveCaptionText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
        }
    }
}
