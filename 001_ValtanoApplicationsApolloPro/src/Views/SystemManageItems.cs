namespace Valtano.Applications.ApolloPro.Views.SafeManage
{
    /// <summary>
    /// IDs of the safety entries on the system manager page (SystemManagerViewModel and
    /// SystemManager.safaList_SelectionChanged).
    /// </summary>
    public enum Manages
    {
        Modify = 1,
        AddUser = 2,
        DeleteUser = 3,
        CentralConfigUpload = 4,
        CentralConfigDownload = 5,
        CameraInfoImport = 6,
        License = 7,
        Help = 8
    }
}

namespace Valtano.Applications.ApolloPro.Views.ToolManage
{
    /// <summary>
    /// IDs of the tool entries on the system manager page: 1 is the file convert tool, 2 help.
    /// </summary>
    public enum Tools
    {
        Camera = 1,
        Help = 2
    }
}
