namespace Valtano.Installer.ApolloProAppInstall.InstallThemes
{
    /// <summary>
    /// The installer's window base is the uninstaller's: same title bar parts, template and
    /// CloseButtonEvent (the template is in the uninstaller's themes/generic.xaml).
    /// </summary>
    public class BaseMainWindow : Valtano.Installer.ApolloProAppUninstall.UninstallThemes.BaseMainWindow
    {
    }
}
