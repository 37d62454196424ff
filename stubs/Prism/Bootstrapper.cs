// Stand-in for Prism's (Microsoft.Practices.Prism) MEF bootstrapper and view regions, which no
// registry serves: only the members this repo calls, written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.ReflectionModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Builds the MEF container from the aggregate catalog, exports the module manager
    /// and region view registry, then creates the shell and loads the modules.
    /// </summary>
    public abstract class MefBootstrapper
    {
        protected IModuleCatalog ModuleCatalog { get; set; }
        protected AggregateCatalog AggregateCatalog { get; set; }
        protected CompositionContainer Container { get; set; }
        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            ModuleCatalog = CreateModuleCatalog();
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();
            // An assembly can reach the catalog twice (by itself and through a folder of
            // assemblies); each part is kept once.
            Container = new CompositionContainer(new DistinctPartCatalog(AggregateCatalog));
            ConfigureContainer();
            Shell = CreateShell();
            if (Shell != null)
                InitializeShell();
            InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ConfigurationModuleCatalog();
        }

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        protected virtual void ConfigureContainer()
        {
            RegionViewRegistry registry = new RegionViewRegistry(CreateView);
            RegionManager.Registry = registry;
            Container.ComposeExportedValue<IRegionViewRegistry>(registry);
            Container.ComposeExportedValue<IModuleManager>(new ModuleManager(Container, ModuleCatalog));
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            ((ModuleManager)Container.GetExportedValue<IModuleManager>()).Run();
        }

        private object CreateView(Type viewType)
        {
            return Container.GetExportedValueOrDefault<object>(AttributedModelServices.GetContractName(viewType)) ?? Activator.CreateInstance(viewType);
        }

        private class DistinctPartCatalog : ComposablePartCatalog
        {
            private readonly ComposablePartCatalog catalog;

            public DistinctPartCatalog(ComposablePartCatalog catalog)
            {
                this.catalog = catalog;
            }

            public override IEnumerator<ComposablePartDefinition> GetEnumerator()
            {
                HashSet<Type> partTypes = new HashSet<Type>();
                return catalog.Where(part => partTypes.Add(ReflectionModelServices.GetPartType(part).Value)).GetEnumerator();
            }
        }
    }
}

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionViewRegistry
    {
        void RegisterViewWithRegion(string regionName, Type viewType);
    }

    /// <summary>
    /// Records which views the modules register for each region and creates them for the region
    /// hosts.
    /// </summary>
    public class RegionViewRegistry : IRegionViewRegistry
    {
        private readonly Dictionary<string, List<Type>> registrations = new Dictionary<string, List<Type>>();
        private readonly Func<Type, object> createView;

        public RegionViewRegistry(Func<Type, object> createView)
        {
            this.createView = createView;
        }

        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (!registrations.ContainsKey(regionName))
                registrations[regionName] = new List<Type>();
            registrations[regionName].Add(viewType);
        }

        public IEnumerable<object> GetContents(string regionName)
        {
            List<Type> viewTypes;
            return registrations.TryGetValue(regionName, out viewTypes) ? viewTypes.Select(createView).ToList() : new List<object>();
        }
    }

    /// <summary>
    /// RegionName marks a content control as the host of a region: it shows the first view
    /// registered for that region.
    /// </summary>
    public static class RegionManager
    {
        internal static RegionViewRegistry Registry;

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        private static void OnRegionNameChanged(DependencyObject regionTarget, DependencyPropertyChangedEventArgs e)
        {
            ContentControl host = regionTarget as ContentControl;
            if (host != null && Registry != null && e.NewValue != null)
                host.Content = Registry.GetContents((string)e.NewValue).FirstOrDefault();
        }
    }
}
