/*
 * Prism module that MEF exports and loads only on demand; when Prism calls Initialize, it
 * registers the CentralViewPage view type with the region named "CentralRegion" through the region
 * view registry passed to its constructor.
 */
using System.Windows;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Valtano.Frameworks.CentralConfigurationManager.Controls;
using Valtano.Frameworks.CentralConfigurationManager.Views;

namespace Valtano.Frameworks.CentralConfigurationManager
{
    /// <summary>
    /// OnDemand means this module is not initialized at startup, so the view is registered only
    /// once this module is requested.
    /// </summary>
    [ModuleExport(typeof(Valtano.Frameworks.CentralConfigurationManager.CentralConfigurationManager),
        InitializationMode = InitializationMode.OnDemand)]
    public class CentralConfigurationManager : IModule
    {
        readonly IRegionViewRegistry regionViewRegistry;

        [ImportingConstructor]
        public CentralConfigurationManager(IRegionViewRegistry registry)
        {
            this.regionViewRegistry = registry;
        }

        public void Initialize()
        {
            regionViewRegistry.RegisterViewWithRegion("CentralRegion", typeof(CentralViewPage));
        }
    }
}
