using System;
using System.ComponentModel.Design;
using Loader;

namespace Host
{
    /// <summary>
    /// Creates the design hosts of the HMI screens. Services added here (toolbox, panes, property
    /// grid) are seen by every surface, because each surface takes the manager as its parent provider.
    /// </summary>
    public class HostSurfaceManager : DesignSurfaceManager
    {
        /// <summary>The loader of the screen last opened by LoadNewHost; mComponents holds its root and controls.</summary>
        public BasicHostLoader basicHostLoader;

        public void AddService(Type type, object serviceInstance)
        {
            ServiceContainer.AddService(type, serviceInstance);
        }

        protected override DesignSurface CreateDesignSurfaceCore(IServiceProvider parentProvider)
        {
            return new HostSurface(parentProvider);
        }

        /// <summary>A new empty screen whose root is an instance of rootType.</summary>
        public HostControl GetNewHost(Type rootType, LoaderType loaderType)
        {
            return Open(new BasicHostLoader(rootType));
        }

        /// <summary>A saved screen, read from its xml file.</summary>
        public HostControl GetNewHost(string fileName)
        {
            return Open(new BasicHostLoader(fileName));
        }

        /// <summary>Loads a saved screen and keeps its loader in basicHostLoader.</summary>
        public HostControl LoadNewHost(string fileName)
        {
            HostControl hostControl = GetNewHost(fileName);
            basicHostLoader = (BasicHostLoader)hostControl.HostSurface.Loader;
            return hostControl;
        }

        private HostControl Open(BasicHostLoader loader)
        {
            HostSurface surface = (HostSurface)CreateDesignSurface(ServiceContainer);
            surface.Load(loader);
            return new HostControl(surface);
        }
    }
}
