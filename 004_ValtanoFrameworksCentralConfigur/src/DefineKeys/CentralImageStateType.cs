/*
 * Values equal the state count, 1 to 3, so the zero default names no member.
 */
namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    public enum CentralImageStateType
    {
        OneState=1,
        TwoState=2,
        ThreeState=3
    }
}
