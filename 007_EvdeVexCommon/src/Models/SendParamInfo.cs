using System.Collections.Generic;
using EvdeVex.Common.Models.Interfaces;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 发送指令参数信息
    /// </summary>
    public class SendParamInfo 
    {
        /// <summary>
        /// 设备标识
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// 屏体标识
        /// </summary>
        public int ScreenID { get; set; }

        /// <summary>
        /// 逻辑ID与物理ID 映射关系，输入Logical key value=physical
        /// </summary>
        public Dictionary<int, int> LogicalPhysicalMapping;
        /// <summary>
        /// 旧的逻辑映射关系，
        /// </summary>
        public Dictionary<int, int> OldLogicalPhysicalMapping;


        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool BoolParam { get; set; }
        /// <summary>
        /// 查询设备类型
        /// </summary>
        public QueryDeviceType QueryType { get; set; }
        /// <summary>
        /// 编辑设备类型
        /// </summary>
        public EditDeviceType EditType { get; set; }
        /// <summary>
        /// 接口卡逻辑ID
        /// </summary>
        public int SlotID { get; set; }

        /// <summary>
        /// 设备URI
        /// </summary>
        public string ScreenURI { get; set; }

        /// <summary>
        /// 窗口信息
        /// </summary>
        public ScreenWinInfo WinInfo { get; set; }

        /// <summary>
        /// 输入窗口信息
        /// </summary>
        public InputCardWinInfo InputWinInfo { get; set; }

        /// <summary>
        /// 屏体信息
        /// </summary>
        public ScreenInfo ScreenInfomation { get; set; }

        /// <summary>
        /// zIndex 命令类型
        /// </summary>
        public string ZIndexCmd { get; set; }

        /// <summary>
        /// 索引参数
        /// </summary>
        public int ParamIndex { get; set; }



        /// <summary>
        /// string类型参数
        /// </summary>
        public string ParamString { get; set; }
        /// <summary>
        /// string2类型参数
        /// </summary>
        public string ParamString2 { get; set; }
        /// <summary>
        /// string类型参数
        /// </summary>
        public string ParamString3 { get; set; }
        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt { get; set; }
        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt2 { get; set; }
        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt3 { get; set; }
        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt4 { get; set; }
        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt5 { get; set; }
        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt6 { get; set; }
        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt7 { get; set; }

        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt8 { get; set; }

        /// <summary>
        /// int类型参数
        /// </summary>
        public int ParamInt9 { get; set; }
        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool ParamBool1 { get; set; }
        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool ParamBool2 { get; set; }
        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool ParamBool3 { get; set; }
        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool ParamBool4 { get; set; }
        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool ParamBool5 { get; set; }
        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool ParamBool6 { get; set; }
        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool ParamBool7 { get; set; }

        /// <summary>
        /// bool类型参数
        /// </summary>
        public bool ParamBool8 { get; set; }
        /// <summary>
        /// Object类型参数
        /// </summary>
        public object ObjectParam { get; set; }
        /// <summary>
        /// 单个指令的协议号
        /// </summary>
        public uint ProtocolNumber { get; set; }

        /// <summary>
        /// CardInfo is a public field, like the two mapping dictionaries above. None of them is
        /// initialised here, so each stays null until set, and WPF data binding, which reads only
        /// properties, cannot bind to them. The numbered ParamIntN, ParamBoolN and ParamStringN
        /// slots have no fixed meaning in this class. Each command decides what goes in which slot,
        /// so the code that fills a SendParamInfo and the code that reads it must agree on the slot
        /// layout.
        /// </summary>
        public ICardInfo CardInfo;

    }
}
