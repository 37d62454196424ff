/*
 * Holds the settings for one device port: the owning device's ID, the port number, the command to
 * send, serial line parameters, timing, an enable flag, a repeat count and the linked infrared
 * file and key.
 */
using System.Xml.Serialization;
using EvdeVex.Common.DefineKeys;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 中控设备端口属性
    /// </summary>
    public class CentralDevicePort
    {
        /// <summary>
        /// 端口挂载的设备编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 端口编号
        /// </summary>
        public int PortID { get; set; }

        /// <summary>
        /// 发送指令内容
        /// </summary>
        public string CMD { get; set; }

        /// <summary>
        /// No initializer, so the stop bit is the enum's zero value until it is set.
        /// </summary>
        private CentralStopBitType stopBit;

        /// <summary>
        /// 停止位长度
        /// </summary>
        public CentralStopBitType StopBit
        {
            get { return stopBit; }
            set { stopBit = value; }
        }

        /// <summary>
        /// The data length defaults to DataLength8.
        /// </summary>
        private CentralDataLengthType dataLength = CentralDataLengthType.DataLength8;

        /// <summary>
        /// 数据位长度
        /// </summary>
        public CentralDataLengthType DataLength
        {
            get { return dataLength; }
            set { dataLength = value; }
        }

        /// <summary>
        /// This field is public and also sits behind CheckType, so code can change it through
        /// either member; it defaults to No.
        /// </summary>
        public CentralCheckType checkType = CentralCheckType.No;

        /// <summary>
        /// 校验方式
        /// </summary>
        public CentralCheckType CheckType
        {
            get { return checkType; }
            set { checkType = value; }
        }

        /// <summary>
        /// Also public and reached through BaudRate. With no initializer, it starts at the enum's
        /// zero value.
        /// </summary>
        public CentralBaudRateType baudRate;

        /// <summary>
        /// 波特率
        /// </summary>
        public CentralBaudRateType BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        /// <summary>
        /// 时间延迟
        /// </summary>
        public int DelayTime { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// 重复次数
        /// </summary>
        public int RepeatCount { get; set; }

        /// <summary>
        /// The infrared file and key IDs are plain ints; no link to any file is checked here.
        /// </summary>
        public int InfraredFileID { get; set; }
        public int InfraredKeyID { get; set; }
    }
}
