/*
 * Camera source kinds; FILE and CLIENT take the implicit values 2 and 3.
 */
namespace EvdeVex.Common.Models
{
    public enum AthenaII_CameraType
    {
        org = 0,
        cam = 1,
        FILE,
        CLIENT,
    }
}
