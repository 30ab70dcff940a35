/*
 * Checks the form designer's surface: screens are built in an EditForm through HostSurfaceManager,
 * and controls are placed inside designer transactions. A screen is saved to XML through the
 * surface's BasicHostLoader, reopened by path into a new designer host and loaded for run time by
 * LoadNewHost. The other tests drive edit commands through the surface's IMenuCommandService and
 * the UndoEngineExt service, reading results from the root control's children and from the
 * container's components by name. Each test makes its own manager, so designer names such as
 * button1 and ellipse3 restart per test.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DorteRel;
using Host;
using Loader;
using Xunit;

namespace Tests
{
    // Screens on the design surface: saved and reopened by the designer and loaded by the runtime,
    // and the edit menu's undo, alignment, z-order and clipboard commands.
    public class HostTests
    {
        // A new screen in an EditForm, as the designer's NewOneForm builds it.
        static HostControl NewScreen(HostSurfaceManager manager, EditForm editForm)
        {
            // The root component is a UserControl, and it is the surface's first component.
            HostControl hc = manager.GetNewHost(typeof(UserControl), LoaderType.Loader);
            // The host is parented and docked in the EditForm as on a real edit window; the first
            // test's child count walks through this nesting.
            hc.Parent = editForm;
            hc.Dock = DockStyle.Fill;
            return hc;
        }

        // Places a control the way the toolbox does: one transaction, parent and location set
        // through the designer's properties.
        static T Add<T>(HostControl hc, int x, int y) where T : Control
        {
            IDesignerHost host = hc.DesignerHost;
            // One transaction per control makes its creation a single undo step; if anything
            // throws before Commit, disposing the transaction cancels it.
            using (DesignerTransaction t = host.CreateTransaction("add"))
            {
                T c = (T)host.CreateComponent(typeof(T));
                PropertyDescriptorCollection p = TypeDescriptor.GetProperties(c);
                // Parent and Location are set through property descriptors rather than directly,
                // so the designer's change service sees the edits, as undo needs.
                p["Parent"].SetValue(c, host.RootComponent);
                p["Location"].SetValue(c, new Point(x, y));
                t.Commit();
                return c;
            }
        }

        static IMenuCommandService Commands(HostControl hc)
        {
            // The command service comes from the surface, so commands act on that surface's
            // current selection.
            return (IMenuCommandService)hc.HostSurface.GetService(typeof(IMenuCommandService));
        }

        [Fact]
        public void SavedScreenReopensInDesignerAndRuntime()
        {
            HostSurfaceManager manager = new HostSurfaceManager();
            PropertyGrid grid = new PropertyGrid();
            // A service added to the manager is visible from each surface it makes, as the next
            // assert checks on the new host.
            manager.AddService(typeof(PropertyGrid), grid);
            EditForm editForm = new EditForm();
            HostControl hc = NewScreen(manager, editForm);
            Assert.Same(grid, hc.HostSurface.GetService(typeof(PropertyGrid)));
            UserControl root = (UserControl)hc.HostSurface.ComponentContainer.Components[0];
            root.Size = new Size(800, 600);
            root.BackColor = Color.Navy;
            Library.Button button = Add<Library.Button>(hc, 10, 20);
            // Text with CRLF and non-ASCII characters tests escaping in the saved XML.
            button.Text = "启动\r\n泵";
            button.ClickEvent = "Open Form2";
            button.textName = "TAG1";
            // A bold 14-point font checks that a composite property survives the save; only its
            // size is compared later.
            button.Font = new Font(button.Font.FontFamily, 14f, FontStyle.Bold);
            Library.Pie pie = Add<Library.Pie>(hc, 200, 100);
            pie.angleName = "TAG2";
            pie.SweepAngle = 45.5f;
            pie.FillColor = Color.FromArgb(10, 20, 30);
            // The designer enables undo and select-all by this count (MainForm.State.cs, SetStateOfControls).
            Assert.Equal(2, editForm.Controls[0].Controls[0].Controls[0].Controls.Count);

            string path = Path.Combine(Path.GetTempPath(), "HostTests_Form1.xml");
            ((BasicHostLoader)hc.HostSurface.Loader).Save(path);

            // Reopening by path builds a new designer host from the file, separate from hc.
            HostControl reopened = manager.GetNewHost(path);
            ComponentCollection c = reopened.HostSurface.ComponentContainer.Components;
            // The root plus the two controls, with the root first.
            Assert.Equal(3, c.Count);
            Assert.Equal(new Size(800, 600), ((Control)c[0]).Size);
            Library.Button b2 = (Library.Button)c[1];
            // button1 is the name the designer gave; DoubleEvent was never set and must come back
            // null, not as an empty string.
            Assert.Equal(new object[] { "button1", new Point(10, 20), "启动\r\n泵", "Open Form2", "TAG1", 14f, null },
                new object[] { b2.Site.Name, b2.Location, b2.Text, b2.ClickEvent, b2.textName, b2.Font.Size, b2.DoubleEvent });
            Assert.Same(c[0], b2.Parent);
            Library.Pie p2 = (Library.Pie)c[2];
            // Colours are compared as ARGB because Color equality also compares how a colour was
            // made, named or built from values.
            Assert.Equal(new object[] { new Point(200, 100), "TAG2", 45.5f, Color.FromArgb(10, 20, 30).ToArgb() },
                new object[] { p2.Location, p2.angleName, p2.SweepAngle, p2.FillColor.ToArgb() });
            // Both controls are again children of the reopened root.
            Assert.Equal(2, ((Control)c[0]).Controls.Count);

            // LoadNewHost is the run-time load; its components land in basicHostLoader.mComponents
            // with the root first.
            manager.LoadNewHost(path);
            var loaded = manager.basicHostLoader.mComponents;
            Assert.Equal(3, loaded.Count);
            UserControl view = (UserControl)loaded[0];
            Assert.Equal(Color.Navy.ToArgb(), view.BackColor.ToArgb());
            Library.Button b3 = (Library.Button)loaded[1];
            Assert.Equal("Open Form2", b3.ClickEvent);
            Assert.Equal(new Point(10, 20), b3.Location);
            Assert.Equal("TAG2", ((Library.Pie)loaded[2]).angleName);

            // A screen naming a type that does not exist must make the run-time load throw.
            File.WriteAllText(path, "<Screen><Object type=\"Library.NoSuchControl\" name=\"x1\" /></Screen>");
            Assert.ThrowsAny<System.Exception>(() => manager.LoadNewHost(path));
            File.Delete(path);
        }

        [Fact]
        public void UndoRemovesAddedControlAndRedoRestoresIt()
        {
            HostSurfaceManager manager = new HostSurfaceManager();
            HostControl hc = NewScreen(manager, new EditForm());
            Control root = (Control)hc.DesignerHost.RootComponent;
            // Two transactions, label then button, give two undo steps.
            Add<Library.Lable>(hc, 5, 5);
            Add<Library.Button>(hc, 30, 40);
            UndoEngineExt undo = hc.HostSurface.GetService(typeof(UndoEngine)) as UndoEngineExt;

            // One Undo reverts only the last transaction: the button is gone and the label stays,
            // leaving one child.
            undo.Undo();
            Assert.Equal(1, root.Controls.Count);
            Assert.Null(hc.DesignerHost.Container.Components["button1"]);
            undo.Redo();
            // Redo rebuilds the button under its old name, with the parent and location it had.
            Control redone = (Control)hc.DesignerHost.Container.Components["button1"];
            Assert.IsType<Library.Button>(redone);
            Assert.Same(root, redone.Parent);
            Assert.Equal(new Point(30, 40), redone.Location);
        }

        [Fact]
        public void AlignZOrderAndClipboardCommands()
        {
            HostSurfaceManager manager = new HostSurfaceManager();
            HostControl hc = NewScreen(manager, new EditForm());
            Control root = (Control)hc.DesignerHost.RootComponent;
            Library.Ellipse a = Add<Library.Ellipse>(hc, 10, 10);
            Library.Ellipse b = Add<Library.Ellipse>(hc, 70, 90);
            ISelectionService selection = hc.HostSurface._selectionService;
            selection.SetSelectedComponents(new object[] { a, b }, SelectionTypes.Replace);
            // The primary selection is the reference the align commands keep still; the test works
            // out which ellipse it is rather than assuming.
            Control primary = (Control)selection.PrimarySelection, other = primary == a ? b : a;
            int top = other.Top;

            // AlignLeft moves the other ellipse to the primary's left edge and leaves its top
            // alone.
            Assert.True(Commands(hc).GlobalInvoke(StandardCommands.AlignLeft));
            Assert.Equal(primary.Left, other.Left);
            Assert.Equal(top, other.Top);
            // AlignBottom then moves it vertically so both bottoms match.
            Assert.True(Commands(hc).GlobalInvoke(StandardCommands.AlignBottom));
            Assert.Equal(primary.Bottom, other.Bottom);
            ((UndoEngineExt)hc.HostSurface.GetService(typeof(UndoEngine))).Undo();
            // Undo reverts only the bottom alignment, bringing the top back.
            Assert.Equal(top, other.Top);

            selection.SetSelectedComponents(new object[] { b }, SelectionTypes.Replace);
            // b, added second, sits at index 1; index 0 is the front of the z-order in a WinForms
            // child list.
            Assert.Equal(1, root.Controls.GetChildIndex(b));
            // BringForward moves b one step to the front and SendBackward one step back.
            Assert.True(Commands(hc).GlobalInvoke(StandardCommands.BringForward));
            Assert.Equal(0, root.Controls.GetChildIndex(b));
            Assert.True(Commands(hc).GlobalInvoke(StandardCommands.SendBackward));
            Assert.Equal(1, root.Controls.GetChildIndex(b));

            // A changed colour shows that paste copies property values, not just the type.
            b.FillColor = Color.Red;
            Commands(hc).GlobalInvoke(StandardCommands.Copy);
            Commands(hc).GlobalInvoke(StandardCommands.Paste);
            // The paste is the third ellipse, so the designer names it ellipse3.
            Library.Ellipse pasted = (Library.Ellipse)hc.DesignerHost.Container.Components["ellipse3"];
            Assert.Same(root, pasted.Parent);
            Assert.Equal(Color.Red, pasted.FillColor);
            Assert.Equal(b.Location, pasted.Location);

            Point before = a.Location;
            selection.SetSelectedComponents(new object[] { a }, SelectionTypes.Replace);
            Commands(hc).GlobalInvoke(StandardCommands.Delete);
            // A deleted component loses its site.
            Assert.Null(a.Site);
            ((UndoEngineExt)hc.HostSurface.GetService(typeof(UndoEngine))).Undo();
            // The restored component is looked up by name, and must be back under the root at its
            // old location.
            Control restored = (Control)hc.DesignerHost.Container.Components["ellipse1"];
            Assert.Same(root, restored.Parent);
            Assert.Equal(before, restored.Location);
        }
    }
}
