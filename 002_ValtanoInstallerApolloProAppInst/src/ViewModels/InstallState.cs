namespace Valtano.Installer.ApolloProAppInstall.ViewModels
{
    /// <summary>
    /// The three pages of the window: options, progress, result.
    /// </summary>
    public enum InstallState
    {
        PrepareState,
        InstallState,
        FinishState
    }
}
