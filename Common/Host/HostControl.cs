using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Host
{
    /// <summary>
    /// The control that shows one design surface. Its only child is the panel that holds the
    /// screen's root control, so Controls[0].Controls[0] is the root and its Controls are the
    /// controls placed on the screen.
    /// </summary>
    public class HostControl : UserControl
    {
        private HostSurface _hostSurface;

        public HostControl(HostSurface hostSurface)
        {
            _hostSurface = hostSurface;
            // Mono's view frame (hostSurface.View) keeps the root inside a panel that also draws the
            // selection and takes the mouse; that panel is shown here without the frame's component tray.
            Control panel = ((Control)DesignerHost.RootComponent).Parent;
            panel.Parent = this;
            panel.Dock = DockStyle.Fill;
        }

        public HostSurface HostSurface
        {
            get { return _hostSurface; }
        }

        public IDesignerHost DesignerHost
        {
            get { return (IDesignerHost)_hostSurface.GetService(typeof(IDesignerHost)); }
        }
    }
}
