/*
 * Backs one sub-board slot on screen: the view model keeps the slot's type name, icon path and two
 * validity indicator paths, and raises a change notification on each set so the bound XAML
 * redraws. The user control creates its own view model, makes it the DataContext, and forwards
 * each Set call to it. A caller picks the look with SetSubType and flips the indicators with
 * SetValid. BoardType, SubType and StartPortID are plain fields, so changing them raises no
 * notification.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// Bindable state for one central sub-board slot, with each property setter calling
    /// OnPropertyChanged with its own name.
    /// </summary>
    public class CentralSubBoardViewModel : BindableBase
    {
        /// <summary>
        /// These fields raise no change notification, so XAML bindings on them would not refresh
        /// when they change.
        /// </summary>
        public AthenaII_MotherType BoardType = AthenaII_MotherType.None;
        public AthenaII_SubType SubType = AthenaII_SubType.UnKnown;

        /// <summary>
        /// Stays at -1 until SetStartPortID stores a real port ID.
        /// </summary>
        public int StartPortID = -1;

        private string typeName = string.Empty;
        public string TypeName
        {
            get { return typeName; }
            set
            {
                typeName = value;
                OnPropertyChanged("TypeName");
            }
        }

        private Visibility item1Visible = Visibility.Visible;
        public Visibility Item1Visible
        {
            get { return item1Visible; }
            set
            {
                item1Visible = value;
                OnPropertyChanged("Item1Visible");
            }
        }

        private Visibility infraredIndicatorVisible = Visibility.Collapsed;
        public Visibility InfraredIndicatorVisible
        {
            get { return infraredIndicatorVisible; }
            set
            {
                infraredIndicatorVisible = value;
                OnPropertyChanged("InfraredIndicatorVisible");
            }
        }

        /// <summary>
        /// Pack URIs of images in the ScreenManager assembly's Resources folder, assigned to
        /// ImagePath by ChangeType.
        /// </summary>
        private const string SerialPath = "/ScreenManager;component/Resources/serial.png";
        private const string InfraredPath = "/ScreenManager;component/Resources/infrared.png";
        private const string RelayPath = "/ScreenManager;component/Resources/delay.png";
        private const string USBSPath = "/ScreenManager;component/Resources/usbcard.png";
        private const string USBRPath = "/ScreenManager;component/Resources/usbcard.png";

        /// <summary>
        /// Shows the serial icon until ChangeType is called.
        /// </summary>
        private string imagePath = SerialPath;
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        private const string ValidPath = "/ScreenManager;component/Resources/indicator_green.png";
        private const string UnValidPath = "/ScreenManager;component/Resources/indicator_gray.png";

        /// <summary>
        /// The first indicator starts valid and the second starts invalid, until ChangeValid
        /// changes them.
        /// </summary>
        private string mappedOneValidPath = ValidPath;
        public string MappedOneValidPath
        {
            get { return mappedOneValidPath; }
            set
            {
                mappedOneValidPath = value;
                OnPropertyChanged("MappedOneValidPath");
            }
        }

        private string mappedTwoValidPath = UnValidPath;
        public string MappedTwoValidPath
        {
            get { return mappedTwoValidPath; }
            set
            {
                mappedTwoValidPath = value;
                OnPropertyChanged("MappedTwoValidPath");
            }
        }
        public CentralSubBoardViewModel()
        {
        }

        /// <summary>
        /// Stores the type and then sets the name, icon and infrared indicator together, so all
        /// three always match the chosen case. Only Infrared makes the indicator visible. Any value
        /// without a case, such as UnKnown, gives the name "Unknown" and an empty ImagePath.
        /// </summary>
        public void ChangeType(AthenaII_SubType type)
        {
            SubType = type;
            switch (SubType)
            {
                case AthenaII_SubType.Serial:
                    {
                        TypeName = "Serial";
                        ImagePath = SerialPath;
                        InfraredIndicatorVisible = Visibility.Collapsed;
                    }
                    break;
                case AthenaII_SubType.Infrared:
                    {
                        TypeName = "Infrared";
                        ImagePath = InfraredPath;
                        InfraredIndicatorVisible = Visibility.Visible;
                    }
                    break;
                case AthenaII_SubType.Relay:
                    {
                        TypeName = "Relay";
                        ImagePath = RelayPath;
                        InfraredIndicatorVisible = Visibility.Collapsed;
                    }
                    break;
                case AthenaII_SubType.USB_Sender:
                    {
                        TypeName = "USB_S";
                        ImagePath = USBSPath;
                        InfraredIndicatorVisible = Visibility.Collapsed;
                    }
                    break;
                case AthenaII_SubType.USB_Receiver:
                    {
                        TypeName = "USB_R";
                        ImagePath = USBRPath;
                        InfraredIndicatorVisible = Visibility.Collapsed;
                    }
                    break;
                default:
                    {
                        TypeName = "Unknown";
                        ImagePath = string.Empty;
                        InfraredIndicatorVisible = Visibility.Collapsed;
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks the green or gray indicator path from valid, then routes it by id: 0 sets the
        /// first indicator and 1 the second. Any other id is ignored. For example, ChangeValid(1,
        /// true) sets MappedTwoValidPath to ValidPath.
        /// </summary>
        public void ChangeValid(int id, bool valid)
        {
            string indicatePath = UnValidPath;
            if (valid)
            {
                indicatePath = ValidPath;
            }

            switch (id)
            {
                case 0:
                    MappedOneValidPath = indicatePath;
                    break;
                case 1:
                    MappedTwoValidPath = indicatePath;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Interaction logic for CentralSubBoardItemControl.xaml
    /// </summary>
    public partial class CentralSubBoardItemControl : UserControl
    {
        /// <summary>
        /// Each control owns a separate view model, so slots never share state.
        /// </summary>
        CentralSubBoardViewModel viewModel = new CentralSubBoardViewModel();

        public CentralSubBoardItemControl()
        {
            InitializeComponent();

            // Points the XAML bindings at this control's own view model instance.
            this.DataContext = this.viewModel;
        }

        public void SetSubType(AthenaII_SubType type)
        {
            viewModel.ChangeType(type);
        }

        public void SetMotherType(AthenaII_MotherType motherType)
        {
            // Stored without notification; nothing in this file reads it back.
            viewModel.BoardType = motherType;
        }

        public void SetStartPortID(int portID)
        {
            viewModel.StartPortID = portID;
        }

        public void SetValid(int id, bool valid)
        {
            viewModel.ChangeValid(id, valid);
        }
    }
}
