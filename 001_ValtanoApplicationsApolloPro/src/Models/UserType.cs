namespace Valtano.Applications.ApolloPro.Models
{
    /// <summary>
    /// Account types: the device's user type (0 super administrator, 1 administrator, 2 operator),
    /// and the two types an administrator can give a new or edited account (combo index + 1).
    /// </summary>
    public enum UserType
    {
        SuperAdmin = 0,
        Admin = 1,
        Operater = 2,
        UT_Admin = 1,
        UT_Common = 2
    }
}
