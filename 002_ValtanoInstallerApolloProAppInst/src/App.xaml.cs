using System.Windows;

namespace Valtano.Installer.ApolloProAppInstall
{
    public partial class App : Application
    {
    }
}
