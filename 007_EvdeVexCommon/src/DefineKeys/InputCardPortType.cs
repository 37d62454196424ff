/*
 * Integer codes for an input card's port mode: single or split.
 */
namespace EvdeVex.Common.DefineKeys
{
    public struct InputCardPortType
    {
        public const int SinglePortMode = 0; //单口模式
        public const int SplitPortMode = 1; //分割口模式
    }
}
