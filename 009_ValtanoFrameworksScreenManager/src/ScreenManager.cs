/*
 * Prism module, exported through MEF and loaded only when requested, that binds three named
 * regions to their views. The registry comes in through constructor injection and is used once, in
 * Initialize.
 */
using Microsoft.Practices.Prism.Modularity;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using Valtano.Frameworks.ScreenManager.Views;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace Valtano.Frameworks.ScreenManager
{
    [ModuleExport(typeof(Valtano.Frameworks.ScreenManager.ScreenManager), InitializationMode = InitializationMode.OnDemand)]
    public class ScreenManager : IModule
    {
        readonly IRegionViewRegistry regionViewRegistry;

        [ImportingConstructor]
        public ScreenManager(IRegionViewRegistry registry)
        {
            regionViewRegistry = registry;
        }
        public void Initialize()
        {
            // RegisterViewWithRegion records the view type against the region name, so the view is
            // created when a region of that name appears. The region does not need to exist yet.
            regionViewRegistry.RegisterViewWithRegion("ScreenRegion", typeof(ScreenManagerView));
            regionViewRegistry.RegisterViewWithRegion("ScreenSetupRegion", typeof(ScreenSetupView));
            regionViewRegistry.RegisterViewWithRegion("ApolloScreenRegion", typeof(ApolloScreenManagerView)); 
        }
    }
}
