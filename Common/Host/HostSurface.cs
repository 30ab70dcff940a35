using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Loader;

namespace Host
{
    /// <summary>
    /// Design surface of one HMI screen. Besides the services of DesignSurface it offers the menu
    /// commands of the edit menu (clipboard, alignment, z-order), undo, and names for new controls.
    /// </summary>
    public class HostSurface : DesignSurface
    {
        public ISelectionService _selectionService;
        private BasicHostLoader loader;

        public HostSurface(IServiceProvider parentProvider) : base(parentProvider)
        {
            // The root's designer adds Cut/Copy/Paste/Delete/SelectAll to the menu command service
            // when it finds one, so it is registered before loading.
            ServiceContainer.AddService(typeof(IMenuCommandService), new MenuCommandService(this));
            ServiceContainer.AddService(typeof(INameCreationService), new NameCreationService());
            ServiceContainer.AddService(typeof(ComponentSerializationService), new ScreenSerializationService(this));
            ServiceContainer.AddService(typeof(IDesignerSerializationService), new ClipboardSerializationService(this));
        }

        public DesignerLoader Loader
        {
            get { return loader; }
        }

        internal void Load(BasicHostLoader hostLoader)
        {
            loader = hostLoader;
            BeginLoad(hostLoader);
            // The surface keeps what went wrong while loading; the caller gets the first error.
            foreach (object error in LoadErrors)
                throw error as Exception ?? new InvalidOperationException(error.ToString());
            // Finalized (at exit), Mono's designer host and view frame take the screen apart on the
            // finalizer thread, where the layout code throws and ends the process.
            GC.SuppressFinalize(GetService(typeof(IDesignerHost)));
            GC.SuppressFinalize(View);
            _selectionService = (ISelectionService)GetService(typeof(ISelectionService));
            // Added after loading, so that building the screen is not an undoable step.
            ServiceContainer.AddService(typeof(UndoEngine), new UndoEngineExt(this));
            IMenuCommandService menuCommands = (IMenuCommandService)GetService(typeof(IMenuCommandService));
            CommandID[] layout = { StandardCommands.AlignLeft, StandardCommands.AlignHorizontalCenters, StandardCommands.AlignRight,
                StandardCommands.AlignTop, StandardCommands.AlignVerticalCenters, StandardCommands.AlignBottom,
                StandardCommands.BringForward, StandardCommands.SendBackward };
            foreach (CommandID id in layout)
                menuCommands.AddCommand(new MenuCommand(OnLayoutCommand, id));
            // Mono's own select-all also selects the screen itself.
            MenuCommand selectAll = menuCommands.FindCommand(StandardCommands.SelectAll);
            if (selectAll != null)
                menuCommands.RemoveCommand(selectAll);
            menuCommands.AddCommand(new MenuCommand(OnSelectAll, StandardCommands.SelectAll));
        }

        /// <summary>Selects every component on the screen but the screen itself.</summary>
        private void OnSelectAll(object sender, EventArgs e)
        {
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            ArrayList components = new ArrayList(host.Container.Components);
            components.Remove(host.RootComponent);
            _selectionService.SetSelectedComponents(components, SelectionTypes.Replace);
        }

        /// <summary>
        /// Aligns the selected controls to the primary selection, or moves each selected control one
        /// place forward or backward among its siblings (Controls[0] is in front).
        /// </summary>
        private void OnLayoutCommand(object sender, EventArgs e)
        {
            CommandID id = ((MenuCommand)sender).CommandID;
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            Control primary = _selectionService.PrimarySelection as Control;
            if (primary == null || primary == host.RootComponent)
                return;
            ArrayList controls = new ArrayList();
            foreach (object component in _selectionService.GetSelectedComponents())
            {
                if (component is Control && component != host.RootComponent)
                    controls.Add(component);
            }
            if (id == StandardCommands.BringForward || id == StandardCommands.SendBackward)
            {
                foreach (Control control in controls)
                {
                    Control.ControlCollection siblings = control.Parent.Controls;
                    int index = siblings.GetChildIndex(control) + (id == StandardCommands.BringForward ? -1 : 1);
                    if (index >= 0 && index < siblings.Count)
                        siblings.SetChildIndex(control, index);
                }
                return;
            }
            using (DesignerTransaction transaction = host.CreateTransaction(id.ToString()))
            {
                foreach (Control control in controls)
                {
                    Point location = control.Location;
                    if (id == StandardCommands.AlignLeft)
                        location.X = primary.Left;
                    else if (id == StandardCommands.AlignHorizontalCenters)
                        location.X = primary.Left + (primary.Width - control.Width) / 2;
                    else if (id == StandardCommands.AlignRight)
                        location.X = primary.Right - control.Width;
                    else if (id == StandardCommands.AlignTop)
                        location.Y = primary.Top;
                    else if (id == StandardCommands.AlignVerticalCenters)
                        location.Y = primary.Top + (primary.Height - control.Height) / 2;
                    else
                        location.Y = primary.Bottom - control.Height;
                    TypeDescriptor.GetProperties(control)["Location"].SetValue(control, location);
                }
                transaction.Commit();
            }
        }
    }
}
