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
        }
    }
}
