/*
 * Kinds of application; members after Unknown take implicit, increasing values.
 */
namespace EvdeVex.Common.DefineKeys
{
    public enum ApplicationType
    {
        AthenaApp = 0,            // 交换服务器
        AthenaIIApp = 1,          // 切换服务器
        ApolloApp = 2,            // 跨接服务器
        CentralApp = 3,           // 中控服务器
        CentralConfigApp = 4,     // 中控配置服务器
        MatrixApp = 5,            // 提供API接口服务器
        DeviceConfigApp = 6,      // 设备搜索配置服务器
        Unknown = 7,              // 未知设备
        /// <summary>
        /// Console follows Unknown = 7 and so is 8, App9 is 9 and App12 is 10, so a member's name
        /// does not give its number, and inserting a member here shifts every value after it.
        /// </summary>
        Console,
        App9,
        App12,
        AthenaIIIPlus,
        SmartLinkBoxPlus,
        AthenaIIM7W21P3,
        ApolloII,
        ApolloIICabinet,
        UHX,
        DEMOULDING,
        Auxiliary,
        eApolloNonQuery,
        AthenaIII_Simulator,
        SCM,
        SMALL,
        TextEditor,
        ATHENA_II_XIO_IFLY_II,
        Acs600,
        AthenaIIDS,
        BSModel,
        HDMIModel,
        PortModel,
        Simulator,
        VIEWER,
        WEB_ATHENA,
        TESTER,
    }
}
