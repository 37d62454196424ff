/*
 * Two connection kinds, Inner and Outter; an unset field holds Inner, value 0.
 */
namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    public enum CentralConnectionType
    {
        Inner,
        Outter
    }
}
