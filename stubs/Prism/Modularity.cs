// Stand-in for Prism's (Microsoft.Practices.Prism) module loading over MEF, which no registry
// serves: only the members this repo calls, written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.Prism.Modularity;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// In Prism this enum has more stages, such as LoadingTypes and ReadyForInitialization; this
    /// stub keeps only these three.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand
    }

    public enum ModuleState
    {
        NotStarted,
        Initializing,
        Initialized
    }

    public class ModuleInfo
    {
        public ModuleInfo(string moduleName, InitializationMode initializationMode)
        {
            ModuleName = moduleName;
            InitializationMode = initializationMode;
        }

        public string ModuleName { get; set; }
        public InitializationMode InitializationMode { get; set; }
        public ModuleState State { get; set; }
    }

    public class LoadModuleCompletedEventArgs : EventArgs
    {
        public LoadModuleCompletedEventArgs(ModuleInfo moduleInfo)
        {
            ModuleInfo = moduleInfo;
        }

        public ModuleInfo ModuleInfo { get; private set; }
    }

    public class ModuleDownloadProgressChangedEventArgs : EventArgs
    {
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        void AddModule(ModuleInfo moduleInfo);
    }

    /// <summary>
    /// Holds the modules of the program. The program ships no configuration file with a modules
    /// section, so it starts empty and the module manager adds the modules MEF finds.
    /// </summary>
    public class ConfigurationModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules
        {
            get { return modules; }
        }

        public void AddModule(ModuleInfo moduleInfo)
        {
            modules.Add(moduleInfo);
        }
    }

    public interface IModuleManager
    {
        void LoadModule(string moduleName);
        event EventHandler<LoadModuleCompletedEventArgs> LoadModuleCompleted;
    }

    /// <summary>
    /// Finds the [ModuleExport] classes in the container, adds them to the module catalog under
    /// their names, and creates and initialises a module through the container when it is loaded.
    /// </summary>
    public class ModuleManager : IModuleManager
    {
        private readonly CompositionContainer container;
        private readonly IModuleCatalog moduleCatalog;
        private readonly Dictionary<string, Lazy<IModule, IDictionary<string, object>>> moduleExports = new Dictionary<string, Lazy<IModule, IDictionary<string, object>>>();

        public ModuleManager(CompositionContainer container, IModuleCatalog moduleCatalog)
        {
            this.container = container;
            this.moduleCatalog = moduleCatalog;
        }

        public event EventHandler<LoadModuleCompletedEventArgs> LoadModuleCompleted;

        /// <summary>
        /// Initialises the modules that ask to be loaded when available.
        /// </summary>
        public void Run()
        {
            foreach (ModuleInfo moduleInfo in FindModules().Where(m => m.InitializationMode == InitializationMode.WhenAvailable && m.State == ModuleState.NotStarted).ToList())
                InitializeModule(moduleInfo);
        }

        public void LoadModule(string moduleName)
        {
            ModuleInfo moduleInfo = FindModules().FirstOrDefault(m => m.ModuleName == moduleName);
            // An unknown name throws InvalidOperationException in this stub, where Prism's
            // ModuleManager throws its ModuleNotFoundException.
            if (moduleInfo == null || !moduleExports.ContainsKey(moduleName))
                throw new InvalidOperationException("Module " + moduleName + " was not found in the catalog.");
            if (moduleInfo.State == ModuleState.NotStarted)
                InitializeModule(moduleInfo);
        }

        private IEnumerable<ModuleInfo> FindModules()
        {
            foreach (Lazy<IModule, IDictionary<string, object>> export in container.GetExports<IModule, IDictionary<string, object>>())
            {
                object name;
                if (!export.Metadata.TryGetValue("ModuleName", out name) || moduleExports.ContainsKey((string)name))
                    continue;
                moduleExports[(string)name] = export;
                if (!moduleCatalog.Modules.Any(m => m.ModuleName == (string)name))
                    moduleCatalog.AddModule(new ModuleInfo((string)name, (InitializationMode)export.Metadata["InitializationMode"]));
            }
            return moduleCatalog.Modules;
        }

        private void InitializeModule(ModuleInfo moduleInfo)
        {
            moduleInfo.State = ModuleState.Initializing;
            try
            {
                moduleExports[moduleInfo.ModuleName].Value.Initialize();
            }
            catch (Exception)
            {
                // A failing Initialize puts the module back to NotStarted, raises
                // LoadModuleCompleted without the error and rethrows. Prism's
                // LoadModuleCompletedEventArgs carries the Error and an IsErrorHandled flag, which
                // this stub's args lack.
                moduleInfo.State = ModuleState.NotStarted;
                RaiseLoadModuleCompleted(moduleInfo);
                throw;
            }
            moduleInfo.State = ModuleState.Initialized;
            RaiseLoadModuleCompleted(moduleInfo);
        }

        private void RaiseLoadModuleCompleted(ModuleInfo moduleInfo)
        {
            EventHandler<LoadModuleCompletedEventArgs> handler = LoadModuleCompleted;
            if (handler != null)
                handler(this, new LoadModuleCompletedEventArgs(moduleInfo));
        }
    }
}

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    /// <summary>
    /// Exports a class as a module; the module's name is its type name.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        public ModuleExportAttribute(Type moduleType) : base(typeof(IModule))
        {
            ModuleName = moduleType.Name;
        }

        public string ModuleName { get; private set; }
        public InitializationMode InitializationMode { get; set; }
    }
}
