/*
 * Holds the settings for building a TCM command and turns them into a command string. TCMTypeID
 * picks serial, relay or infrared: its setter shows the matching parameter stack and clears any
 * previously built ALLCMD. Each Get…CmdText method passes its settings to CentralCardService to
 * get body bytes, then passes those bytes with the matching device type to AddCmdHeader and
 * returns the resulting string. CMD is shared by the serial and infrared builders; State is read
 * only by the relay builder and RepeatCount only by the infrared one.
 */
using System.Windows;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Services;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// DialogViewModel
    /// </summary>
    public class TCMDialogViewModel : BindableBase
    {
        #region 字段
        private string titleTxt = "TCM指令";
        int tcmTypeID;
        int tcmPort;
        string host = string.Empty;
        string port = string.Empty;
        /// <summary>
        /// This field has no initializer, so it starts at Visibility.Visible, the enum's default.
        /// Together with tcmTypeID at 0, the serial stack shows first even though the TCMTypeID
        /// setter has not run.
        /// </summary>
        Visibility serialStackVisible;
        Visibility delayStackVisible = Visibility.Collapsed;
        Visibility infraredStackVisible = Visibility.Collapsed;
        CentralStopBitType stopBit;
        /// <summary>
        /// baudRate and repeatCount are public fields, and writing them directly skips the
        /// notification that the BaudRate and RepeatCount setters raise.
        /// </summary>
        public CentralBaudRateType baudRate;
        /// <summary>
        /// Data length starts at DataLength8 and check type at No, while stopBit and baudRate start
        /// at their enums' default values.
        /// </summary>
        CentralDataLengthType dataLength = CentralDataLengthType.DataLength8;
        CentralCheckType checkType = CentralCheckType.No;

        private string cmd = string.Empty;

        private string allCMD = string.Empty;
        /// <summary>
        /// state and repeatCount both start at 0.
        /// </summary>
        int state=0;
        public int repeatCount;


        #endregion end

        #region 属性
        /// <summary>
        /// 标题
        /// </summary>
        public string TitleTxt
        {
            get { return titleTxt; }
            set { titleTxt = value; OnPropertyChanged("TitleTxt"); }
        }

        /// <summary>
        /// TCM类型
        /// </summary>
        public int TCMTypeID
        {
            get { return tcmTypeID; }
            set
            {
                tcmTypeID = value;
                OnPropertyChanged("TCMTypeID");
                // This runs after the notification for TCMTypeID itself. Each of 0, 1 and 2 shows
                // one stack and empties ALLCMD, even when the same value is set again; other
                // values change neither.
                switch (tcmTypeID)
                {
                    case 0:
                        SerialStackVisible = Visibility.Visible;
                        DelayStackVisible = Visibility.Collapsed;
                        InfraredStackVisible = Visibility.Collapsed;
                        ALLCMD = string.Empty;
                        break;
                    case 1:
                        SerialStackVisible= Visibility.Collapsed;
                        DelayStackVisible = Visibility.Visible;
                        InfraredStackVisible = Visibility.Collapsed;
                        ALLCMD = string.Empty;
                        break;
                    case 2:
                        SerialStackVisible = Visibility.Collapsed;
                        DelayStackVisible = Visibility.Collapsed;
                        InfraredStackVisible = Visibility.Visible;
                        ALLCMD = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// 主机
        /// </summary>
        public string Host
        {
            get { return host; }
            set { host = value; OnPropertyChanged("Host"); }
        }


        /// <summary>
        /// 端口
        /// </summary>
        public string Port
        {
            get { return port; }
            set { port = value; OnPropertyChanged("Port"); }
        }

        /// <summary>
        /// TCMPort
        /// </summary>
        public int TCMPort
        {
            get { return tcmPort; }
            set { tcmPort = value; OnPropertyChanged("TCMPort"); }
        }

        /// <summary>
        /// 串口可见性
        /// </summary>
        public Visibility SerialStackVisible
        {
            get { return serialStackVisible; }
            set { serialStackVisible = value; OnPropertyChanged("SerialStackVisible"); }
        }

        /// <summary>
        /// 延时可见性
        /// </summary>
        public Visibility DelayStackVisible
        {
            get { return delayStackVisible; }
            set { delayStackVisible = value; OnPropertyChanged("DelayStackVisible"); }
        }


        /// <summary>
        /// 红外可见性
        /// </summary>
        public Visibility InfraredStackVisible
        {
            get { return infraredStackVisible; }
            set { infraredStackVisible = value; OnPropertyChanged("InfraredStackVisible"); }
        }

        /// <summary>
        /// 停止位
        /// </summary>
        public CentralStopBitType StopBit
        {
            get { return stopBit; }
            set { stopBit = value; OnPropertyChanged("StopBit"); }
        }

        /// <summary>
        /// 数据位
        /// </summary>
        public CentralDataLengthType DataLength
        {
            get { return dataLength; }
            set { dataLength = value; OnPropertyChanged("DataLength"); }
        }

        /// <summary>
        /// 校验
        /// </summary>
        public CentralCheckType CheckType
        {
            get { return checkType; }
            set { checkType = value; OnPropertyChanged("CheckType"); }
        }

        /// <summary>
        /// 波特率
        /// </summary>
        public CentralBaudRateType BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; OnPropertyChanged("BaudRate"); }
        }

        /// <summary>
        /// 命令
        /// </summary>
        public string CMD
        {
            get { return cmd; }
            set { cmd = value; OnPropertyChanged("CMD"); }
        }

        /// <summary>
        /// 所有命令
        /// </summary>
        public string ALLCMD
        {
            get { return allCMD; }
            set { allCMD = value; OnPropertyChanged("ALLCMD"); }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public int State
        {
            get { return state; }
            set { state = value; OnPropertyChanged("State"); }
        }

        /// <summary>
        /// 重复次数
        /// </summary>
        public int RepeatCount
        {
            get { return repeatCount; }
            set { repeatCount = value; OnPropertyChanged("RepeatCount"); }
        }

        public string GetSerialCmdText()
        {
            // The empty start value is always replaced by AddCmdHeader's result before returning.
            string cmdIdentifier = string.Empty;

            // Reads TCMPort, BaudRate, StopBit, DataLength, CheckType and CMD. The returned bytes
            // then go with SerialType to AddCmdHeader, whose string is the result.
            byte[] cmdContent = CentralCardService.GetSerialCMD(this.TCMPort, this.BaudRate,
                this.StopBit, this.DataLength, this.CheckType, this.CMD);

            cmdIdentifier = CentralCardService.AddCmdHeader(CentralDeviceType.SerialType, cmdContent);

            return cmdIdentifier;
        }

        public string GetRelayCmdText()
        {
            string cmdIdentifier = string.Empty;

            // Only TCMPort and State go into a relay command; CMD and the serial settings are not
            // read.
            byte[] cmdContent = CentralCardService.GetRelayCMD(this.TCMPort, this.State);
            cmdIdentifier = CentralCardService.AddCmdHeader(CentralDeviceType.RelayType, cmdContent);

            return cmdIdentifier;
        }

        public string GetInfraredCmdText()
        {
            string cmdIdentifier = string.Empty;

            // Uses TCMPort, RepeatCount and CMD, and the bytes go to AddCmdHeader with
            // InfraredType; the serial settings are not read.
            byte[] cmdContent = CentralCardService.GetInfraredCMD(this.TCMPort, this.RepeatCount, this.CMD);
            cmdIdentifier = CentralCardService.AddCmdHeader(CentralDeviceType.InfraredType, cmdContent);

            return cmdIdentifier;
        }


        #endregion end
    }
}
