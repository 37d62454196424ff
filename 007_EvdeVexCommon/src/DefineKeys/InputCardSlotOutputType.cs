/*
 * String values for an input card slot's output mode: switch or cascade.
 */
namespace EvdeVex.Common.DefineKeys
{
    public struct InputCardSlotOutputType
    {
        public const string SwitchType = "switch"; //输入卡槽输出模式，切换模式
        public const string CascadeType = "cascade"; //级联
    }
}
