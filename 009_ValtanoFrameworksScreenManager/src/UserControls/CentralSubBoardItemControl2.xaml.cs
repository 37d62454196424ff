/*
 * Shows one sub-board slot. The code-behind control creates its own view model, binds it as
 * DataContext and forwards each setter call to it. The view model turns a sub-board type into a
 * display name, a picture path and an infrared indicator visibility. It also turns per-channel
 * validity into a green or gray indicator image for two mapped channels. Bound properties raise
 * PropertyChanged through BindableBase, so the XAML refreshes whenever a setter changes them.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;


namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// CentralSubBoardItemControl2.xaml 的交互逻辑
    /// </summary>
    public partial class CentralSubBoardItemControl2 : UserControl
    { 
        /// <summary>
        /// Created with the control, one per instance, and assigned as DataContext in the
        /// constructor, so every setter below acts on the object the XAML binds to.
        /// </summary>
        CentralSubBoardViewModel2 viewModel = new CentralSubBoardViewModel2();

        public CentralSubBoardItemControl2()
        {
            InitializeComponent();
            this.DataContext = this.viewModel;
        }

        /// <summary>
        /// ChangeType updates the stored type and all three display properties together.
        /// </summary>
        public void SetSubType(AthenaII_SubType type) 
        {
            this.viewModel.ChangeType(type);
        }

        /// <summary>
        /// BoardType is a plain field, so this write raises no PropertyChanged and nothing bound
        /// refreshes from it.
        /// </summary>
        public void SetMotherType(AthenaII_MotherType motherType) 
        {
            this.viewModel.BoardType = motherType;
        }

        public void SetStartPortID(int portID) 
        {
            this.viewModel.StartPortID = portID;
        }

        /// <summary>
        /// An id of 0 drives the first mapped indicator and 1 drives the second; ChangeValid
        /// ignores any other id.
        /// </summary>
        public void SetValid(int id, bool valid) 
        {
            this.viewModel.ChangeValid(id, valid);
        }
    }

    /// <summary>
    /// Display state for one sub-board slot. Type and validity changes are applied through
    /// ChangeType and ChangeValid rather than by setting the display properties directly.
    /// </summary>
    public class CentralSubBoardViewModel2 : BindableBase
    {
        /// <summary>
        /// Component paths to images in the ScreenManager assembly's Resources folder, one per
        /// sub-board type, selected by ChangeType.
        /// </summary>
        const string SerialPath = "/ScreenManager;component/Resources/serial2.png";
        const string InfraredPath = "/ScreenManager;component/Resources/infrared2.png";
        const string RelayPath = "/ScreenManager;component/Resources/delay2.png";
        const string USBSPath = "/ScreenManager;component/Resources/usbcard2.png";
        const string USBRPath = "/ScreenManager;component/Resources/usbcard2.png";

        /// <summary>
        /// Indicator images used by ChangeValid: green when a channel is valid, gray otherwise.
        /// </summary>
        const string ValidPath = "/ScreenManager;component/Resources/indicator_green.png";
        const string UnValidPath = "/ScreenManager;component/Resources/indicator_gray.png";

        /// <summary>
        /// These are public fields, not properties, so writing them raises no change notification.
        /// ChangeType overwrites SubType.
        /// </summary>
        public AthenaII_MotherType BoardType = AthenaII_MotherType.Normal;
        public AthenaII_SubType SubType = AthenaII_SubType.UnKnown;

        /// <summary>
        /// Stays -1 until SetStartPortID supplies a port number.
        /// </summary>
        public int StartPortID = -1;


        private string typeName = string.Empty;
        public string TypeName
        {
            get { return typeName; }
            set
            {
                typeName = value;
                base.OnPropertyChanged("TypeName");
            }
        }

        /// <summary>
        /// Starts Visible, and no method in this class changes it.
        /// </summary>
        private Visibility item1Visible = Visibility.Visible;
        public Visibility Item1Visible
        {
            get { return item1Visible; }
            set
            {
                item1Visible = value;
                base.OnPropertyChanged("Item1Visible");
            }
        }

        private Visibility infraredIndicatorVisible = Visibility.Collapsed;
        public Visibility InfraredIndicatorVisible
        {
            get { return infraredIndicatorVisible; }
            set
            {
                infraredIndicatorVisible = value;
                base.OnPropertyChanged("InfraredIndicatorVisible");
            }
        }

        /// <summary>
        /// Shows the serial picture before any ChangeType call.
        /// </summary>
        private string imagePath = SerialPath;
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                base.OnPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Initial state: the first channel shows green and the second gray, until ChangeValid
        /// updates them.
        /// </summary>
        private string mappedOneValidPath = ValidPath;
        public string MappedOneValidPath
        {
            get { return mappedOneValidPath; }
            set
            {
                mappedOneValidPath = value;
                base.OnPropertyChanged("MappedOneValidPath");
            }
        }

        private string mappedTwoValidPath = UnValidPath;
        public string MappedTwoValidPath
        {
            get { return mappedTwoValidPath; }
            set
            {
                mappedTwoValidPath = value;
                base.OnPropertyChanged("MappedTwoValidPath");
            }
        }

        
        #region 变换配置

        /// <summary>
        /// Stores the type first, then sets the name, the picture and the indicator. Each of these
        /// setters raises its own notification, so bindings update three times. Example: Infrared
        /// gives TypeName "Infrared", the infrared picture and a visible infrared indicator. Every
        /// other case collapses that indicator.
        /// </summary>
        public void ChangeType(AthenaII_SubType type) 
        {
            this.SubType = type;

            switch (this.SubType) 
            {
                case AthenaII_SubType.Serial:
                    this.TypeName = "Serial";
                    this.ImagePath = SerialPath;
                    this.InfraredIndicatorVisible = Visibility.Collapsed;
                    break;
                case AthenaII_SubType.Infrared:
                    this.TypeName = "Infrared";
                    this.ImagePath = InfraredPath;
                    this.InfraredIndicatorVisible = Visibility.Visible;
                    break;
                case AthenaII_SubType.DelaySwtich:
                    this.TypeName = "Relay";
                    this.ImagePath = RelayPath;
                    this.InfraredIndicatorVisible = Visibility.Collapsed;
                    break;
                case AthenaII_SubType.USB_Sender:
                    this.TypeName = "USB_S";
                    this.ImagePath = USBSPath;
                    this.InfraredIndicatorVisible = Visibility.Collapsed;
                    break;
                case AthenaII_SubType.USB_Receiver:
                    this.TypeName = "USB_R";
                    this.ImagePath = USBRPath;
                    this.InfraredIndicatorVisible = Visibility.Collapsed;
                    break;
                // Any value not listed, including UnKnown, gets the name "Unknown" and an empty
                // ImagePath.
                default:
                    this.TypeName = "Unknown";
                    this.ImagePath = string.Empty;
                    this.InfraredIndicatorVisible = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Example: ChangeValid(1, true) sets MappedTwoValidPath to the green image, while
        /// ChangeValid(5, false) changes nothing.
        /// </summary>
        public void ChangeValid(int id, bool valid) 
        {
            // Starts from gray, so only a true flag needs a branch.
            string path = UnValidPath;
            if(valid)
            {
                path = ValidPath;
            }

            switch (id) 
            {
                case 0:
                    this.MappedOneValidPath = path;
                    break;
                case 1:
                    this.MappedTwoValidPath = path;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
