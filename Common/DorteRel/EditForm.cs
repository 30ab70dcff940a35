using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DorteRel
{
    /// <summary>
    /// Document window of one HMI screen: its only child is the screen (the designer's HostControl,
    /// or the runtime's rebuilt root control), which callers reach as Controls[0].
    /// </summary>
    public class EditForm : DockContent
    {
        public EditForm()
        {
            this.HideOnClose = true;
            ControlAdded += Watch;
        }

        // DockPanelSuite raises Activated from a Windows focus hook that it leaves out under Mono,
        // where its ActiveContent stays null; there any control of the screen (its root or a placed
        // element, now or later) taking the focus raises it, as it does when the screen's tab is shown.
        void Watch(object sender, ControlEventArgs e)
        {
            e.Control.GotFocus += delegate { if (DockPanel != null && DockPanel.ActiveContent == null) OnActivated(EventArgs.Empty); };
            e.Control.ControlAdded += Watch;
            foreach (Control c in e.Control.Controls) Watch(e.Control, new ControlEventArgs(c));
        }
    }
}
