using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Valtano.Installer.ApolloProAppUninstall
{
    public partial class App : Application
    {
    }
}
