using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DorteRel
{
    /// <summary>Property pane: the grid of the selected element, screen or device.</summary>
    public class PropertyWindow : DockContent
    {
        public PropertyGrid property = new PropertyGrid();

        public PropertyWindow()
        {
            property.Dock = DockStyle.Fill;
            Controls.Add(property);
            Text = TabText = "属性";
            // Closing the tab only hides the pane, so the public grid and its selected object
            // survive and the same pane can be shown again.
            HideOnClose = true;
            // ShowHint is the dock state used when the pane is first shown without an explicit
            // state; the three grid panes share the right side.
            ShowHint = DockState.DockRight;
        }
    }

    /// <summary>Action pane: the selected element's animation bindings (动作).</summary>
    public class ActionWindow : DockContent
    {
        public PropertyGridEx.CustomPropertyGrid propertyGrid = new PropertyGridEx.CustomPropertyGrid();

        public ActionWindow()
        {
            propertyGrid.Dock = DockStyle.Fill;
            Controls.Add(propertyGrid);
            Text = TabText = "动作";
            HideOnClose = true;
            ShowHint = DockState.DockRight;
        }
    }

    /// <summary>Event pane: the selected element's mouse click bindings (事件).</summary>
    public class EventWindow : DockContent
    {
        public PropertyGridEx.CustomPropertyGrid propertyGrid = new PropertyGridEx.CustomPropertyGrid();

        public EventWindow()
        {
            propertyGrid.Dock = DockStyle.Fill;
            Controls.Add(propertyGrid);
            Text = TabText = "事件";
            HideOnClose = true;
            ShowHint = DockState.DockRight;
        }
    }

    /// <summary>Output pane: a read-only text area for messages.</summary>
    public class OutputWindow : DockContent
    {
        public OutputWindow()
        {
            TextBox output = new TextBox();
            output.Dock = DockStyle.Fill;
            output.Multiline = true;
            output.ReadOnly = true;
            output.ScrollBars = ScrollBars.Vertical;
            Controls.Add(output);
            Text = TabText = "输出";
            HideOnClose = true;
            // The output pane alone docks at the bottom.
            ShowHint = DockState.DockBottom;
        }
    }
}
