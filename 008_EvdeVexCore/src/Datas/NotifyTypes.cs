namespace EvdeVex.Core.Datas
{
    /// <summary>
    /// Role of the user named in a device notification (the "type" attribute of User).
    /// </summary>
    internal enum UserType
    {
        SU = 0,
        ADMIN = 1,
        USER = 2
    }

    /// <summary>
    /// Operation named in a screen-window notification (the "type" attribute of Op).
    /// </summary>
    internal enum OpType
    {
        MODIFY = 1,
        SCENE_CALL = 2,
        SCENE_LOOP = 3
    }
}
