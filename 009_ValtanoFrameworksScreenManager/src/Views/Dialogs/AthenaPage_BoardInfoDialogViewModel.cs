/*
 * Holds the display state for a board-detail dialog: its title, which of four detail panels is
 * shown, the OK button caption, and version and build strings for one board. Init takes a board
 * info snapshot, a type code and a zero-based slot, and picks the panel, texts and values for that
 * board type. Every property setter raises OnPropertyChanged, so a bound view picks up each value
 * as Init assigns it. A field that the chosen case does not set keeps whatever it held before.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Core.Services;
using EvdeVex.Common.Models;
using EvdeVex.Common;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// Bindable view model whose properties stay at their initial values until Init fills them for
    /// one board type.
    /// </summary>
    public class AthenaPage_BoardInfoDialogViewModel:BindableBase
    {
        #region Private Member
        private string titleTxt = string.Empty;
        /// <summary>
        /// Collapsed panels take no layout space, so the four panel flags start with nothing shown
        /// until Init makes one or two Visible.
        /// </summary>
        private Visibility controlVisible = Visibility.Collapsed;
        private Visibility netVisible = Visibility.Collapsed;
        private Visibility switchVisible = Visibility.Collapsed;
        private Visibility ioVisible = Visibility.Collapsed;
        /// <summary>
        /// Hidden, unlike Collapsed, keeps the button's layout space while not drawing it, so the
        /// dialog layout does not shift when the button is toggled.
        /// </summary>
        private Visibility inputSetupBtnVisible = Visibility.Hidden;

        /// <summary>
        /// The caption is looked up when the object is constructed, so construction needs a running
        /// WPF Application whose resources include this key; FindResource throws when the key is
        /// not found.
        /// </summary>
        private string okBtnContent = System.Windows.Application.Current.FindResource("ScreenManager_Dialog_InputConfig").ToString();
        private string version = string.Empty;
        private string buildTime = string.Empty;
        private string softVersion = string.Empty;
        private string softBuildTime = string.Empty;
        private string backID = string.Empty;
        /// <summary>
        /// These board IDs start at 15 and are shown as is unless a case in Init that reads them
        /// replaces them.
        /// </summary>
        private int switchID = 15;
        private int netID = 15;
        /// <summary>
        /// Stays -1 until an input, output or echo case stores the one-based slot number.
        /// </summary>
        private int slotID = -1;
        private string fpgaVersion = string.Empty;
        private string fpgaBuildTime = string.Empty;
        private string mcuVersion = string.Empty;
        private string mcuBuildTime = string.Empty;
        #endregion

        #region Properties

        public string TitleTxt
        {
            get { return titleTxt; }
            // Each setter passes the property name as a literal string, so renaming a property
            // without changing its string stops the bound view from refreshing.
            set { titleTxt = value; base.OnPropertyChanged("TitleTxt"); }
        }

        public Visibility ControlVisible
        {
            get { return controlVisible; }
            set { controlVisible = value; base.OnPropertyChanged("ControlVisible"); }
        }

        public Visibility NetVisible
        {
            get { return netVisible;}
            set { netVisible = value; base.OnPropertyChanged("NetVisible"); }
        }

        public Visibility SwitchVisible
        {
            get { return switchVisible; }
            set { switchVisible = value; base.OnPropertyChanged("SwitchVisible"); }
        }

        public Visibility IOVisible
        {
            get { return ioVisible; }
            set { ioVisible = value; base.OnPropertyChanged("IOVisible"); }
        }

        public Visibility InputSetupBtnVisible
        {
            get { return inputSetupBtnVisible; }
            set { inputSetupBtnVisible = value; base.OnPropertyChanged("InputSetupBtnVisible"); }
        }

        public string OkBtnContent
        {
            get { return okBtnContent; }
            set { okBtnContent = value; base.OnPropertyChanged("OkBtnContent"); }
        }

        public string Version
        {
            get { return version; }
            set { version = value; base.OnPropertyChanged("Version"); }
        }

        public string BuildTime
        {
            get { return buildTime; }
            set { buildTime = value; base.OnPropertyChanged("BuildTime"); }
        }

        public string SoftVersion
        {
            get { return softVersion; }
            set { softVersion = value; base.OnPropertyChanged("SoftVersion"); }
        }

        public string SoftBuildTime
        {
            get { return softBuildTime; }
            set { softBuildTime = value; base.OnPropertyChanged("SoftBuildTime"); }
        }

        public string BackBoardID
        {
            get { return backID; }
            set { backID = value; base.OnPropertyChanged("BackBoardID"); }
        }

        public int SwitchBoardID
        {
            get { return switchID; }
            set { switchID = value; base.OnPropertyChanged("SwitchBoardID"); }
        }

        public int NetBoardID
        {
            get { return netID; }
            set { netID = value; base.OnPropertyChanged("NetBoardID"); }
        }

        public int SlotID
        {
            get { return slotID; }
            set { slotID = value; base.OnPropertyChanged("SlotID"); }
        }

        public string FpgaVersion
        {
            get { return fpgaVersion; }
            set { fpgaVersion = value; base.OnPropertyChanged("FpgaVersion"); }
        }

        public string FpgaBuildTime
        {
            get { return fpgaBuildTime; }
            set { fpgaBuildTime = value; base.OnPropertyChanged("FpgaBuildTime"); }
        }

        public string McuVersion
        {
            get { return mcuVersion; }
            set { mcuVersion = value; base.OnPropertyChanged("McuVersion"); }
        }

        public string McuBuildTime
        {
            get { return mcuBuildTime; }
            set { mcuBuildTime = value; base.OnPropertyChanged("McuBuildTime"); }
        }
        #endregion

        /// <summary>
        /// Type codes 0 to 5 and 12 are handled, and any other code falls to default and changes
        /// nothing; every handled case reads info, so info must not be null for those codes.
        /// </summary>
        public void Init(AthenaII_Info info,int type,int slot)
        {
            switch (type)
            {
                case 0://Control
                    this.TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_ControlDetail").ToString();
                    ControlVisible = Visibility.Visible;
                    NetVisible = Visibility.Collapsed;
                    SwitchVisible = Visibility.Collapsed;
                    IOVisible = Visibility.Collapsed;
                    // Only the control case shows the setup button with the network-config
                    // caption, which replaces the input-config caption set at construction.
                    InputSetupBtnVisible = Visibility.Visible;
                    OkBtnContent = Application.Current.FindResource("ScreenManager_Dialog_NetConfig").ToString();

                    // The control case alone also fills the software version and build time, taken
                    // from info.Software rather than the control board.
                    Version = info.ControlBoard.Version;
                    BuildTime = info.ControlBoard.BuildTime;
                    BackBoardID = info.ControlBoard.BackBoardID;
                    SwitchBoardID = info.ControlBoard.SwitchBoardID;

                    SoftVersion = info.Software.Version;
                    SoftBuildTime = info.Software.BuildTime;
                    break;
                case 1://Net
                    this.TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_NetDetail").ToString();
                    ControlVisible = Visibility.Collapsed;
                    NetVisible = Visibility.Visible;
                    SwitchVisible = Visibility.Collapsed;
                    IOVisible = Visibility.Collapsed;
                    // The network and switch cases hide the setup button but leave OkBtnContent as
                    // it was, so the caption from an earlier call on this instance remains.
                    InputSetupBtnVisible = Visibility.Hidden;
                    NetBoardID = info.ControlBoard.NetBoardID;
                    break;
                case 2://Switch
                    this.TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_SwitchDetail").ToString();
                    ControlVisible = Visibility.Collapsed;
                    NetVisible = Visibility.Collapsed;
                    SwitchVisible = Visibility.Visible;
                    IOVisible = Visibility.Collapsed;
                    InputSetupBtnVisible = Visibility.Hidden;
                    SwitchBoardID = info.ControlBoard.SwitchBoardID;
                    break;
                case 3://Input
                    this.TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_InputDetail").ToString();
                    ControlVisible = Visibility.Collapsed;
                    NetVisible = Visibility.Collapsed;
                    SwitchVisible = Visibility.Collapsed;
                    IOVisible = Visibility.Visible;
                    // The setup button appears for the input case only when the running
                    // application type is Acs600, and then the caption is reset to input config;
                    // for any other type the caption keeps its previous value.
                    if (AthenaIIService.CurrentApplicationType == ApplicationType.Acs600)
                    {
                        InputSetupBtnVisible = Visibility.Visible;
                        OkBtnContent = Application.Current.FindResource("ScreenManager_Dialog_InputConfig").ToString();
                    }
                    else
                        InputSetupBtnVisible = Visibility.Hidden;
                    // The dialog shows slot numbers one-based while matching uses the zero-based
                    // value: slot 2 is displayed as 3 but matched against board.Slot == 2.
                    SlotID = slot+1;
                    // Scans the list in order and copies the FPGA and MCU strings from the first
                    // board whose Slot matches, then stops; when no board matches, those four
                    // fields keep their previous values.
                    foreach (AthenaII_IOBoard board in info.IOBoardList)
                    {
                        if (board.Slot == slot)
                        {
                            FpgaVersion = board.FPGA.Version;
                            FpgaBuildTime = board.FPGA.BuildTime;
                            McuVersion = board.MCU.Version;
                            McuBuildTime = board.MCU.BuildTime;
                            break;
                        }
                    }
                    break;
                case 4://Output
                    this.TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_OutputDetail").ToString();
                    ControlVisible = Visibility.Collapsed;
                    NetVisible = Visibility.Collapsed;
                    SwitchVisible = Visibility.Collapsed;
                    IOVisible = Visibility.Visible;
                    InputSetupBtnVisible = Visibility.Hidden;
                    // Same one-based display and first-match lookup as the input case, with the
                    // setup button always hidden.
                    SlotID = slot + 1;
                    foreach (AthenaII_IOBoard board in info.IOBoardList)
                    {
                        if (board.Slot == slot)
                        {
                            FpgaVersion = board.FPGA.Version;
                            FpgaBuildTime = board.FPGA.BuildTime;
                            McuVersion = board.MCU.Version;
                            McuBuildTime = board.MCU.BuildTime;
                            break;
                        }
                    }
                    break;
                case 5://Echo
                    this.TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_EchoDetail").ToString();
                    ControlVisible = Visibility.Collapsed;
                    NetVisible = Visibility.Collapsed;
                    SwitchVisible = Visibility.Collapsed;
                    IOVisible = Visibility.Visible;
                    InputSetupBtnVisible = Visibility.Hidden;
                    // Echo boards are looked up in the same IOBoardList by slot, exactly as input
                    // and output boards are.
                    SlotID = slot + 1;
                    foreach (AthenaII_IOBoard board in info.IOBoardList)
                    {
                        if (board.Slot == slot)
                        {
                            FpgaVersion = board.FPGA.Version;
                            FpgaBuildTime = board.FPGA.BuildTime;
                            McuVersion = board.MCU.Version;
                            McuBuildTime = board.MCU.BuildTime;
                            break;
                        }
                    }
                    break;
                // Code 12 shows the network and switch panels together and fills both IDs from the
                // control board in one dialog.
                case 12://Net  Switch
                    this.TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_Net_SwitchDetail").ToString();
                    ControlVisible = Visibility.Collapsed;
                    NetVisible = Visibility.Visible;
                    SwitchVisible = Visibility.Visible;
                    IOVisible = Visibility.Collapsed;
                    InputSetupBtnVisible = Visibility.Hidden;
                    NetBoardID = info.ControlBoard.NetBoardID;
                    SwitchBoardID = info.ControlBoard.SwitchBoardID;
                    break;
                // Unknown codes leave title, panels, caption and values untouched, so the dialog
                // shows whatever the view model held before the call.
                default:
                    break;
            }
        }
    }
}
