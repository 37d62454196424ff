/*
 * Backs one echo sub-board slot that shows two ports, each with a mapping colour and a validity
 * indicator. The view model holds these as notifying string properties, and the user control makes
 * it the DataContext and forwards SetMapID and SetValid to it. Callers also store the mother board
 * type and start port ID, which the double-click handlers read later. On a switch board,
 * double-clicking a port item opens a modal input port setup dialog for that port, unless the
 * sub-type is MATRIXOUT. Double-clicking the border opens the output port IP setup dialog for the
 * start port.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// Bindable state for one echo slot, with each property setter calling OnPropertyChanged with
    /// its own name.
    /// </summary>
    public class EchoSubBoardViewModel : BindableBase
    {
        public AthenaII_MotherType BoardType = AthenaII_MotherType.None;
        /// <summary>
        /// Starts as ECHO, and no member of this class changes it. The double-click handlers still
        /// compare it against the switch sub-types.
        /// </summary>
        public AthenaII_SubType SubType = AthenaII_SubType.ECHO;
        /// <summary>
        /// Stays at -1 until SetStartPortID runs. The handlers pass it, or it plus one, to the
        /// dialogs.
        /// </summary>
        public int StartPortID = -1;

        /// <summary>
        /// ARGB colour strings, one for no mapping and one for each mapping ID from 1 to 4, chosen
        /// by ChangeMapID.
        /// </summary>
        private const string MappedNoneColor = "#FF898787";
        private const string MappedOneColor = "#FF0621F4";
        private const string MappedTwoColor = "#FF06F482";
        private const string MappedThreeColor = "#FFF4D906";
        private const string MappedFourColor = "#FFF406A8";

        private const string ValidPath = "/ScreenManager;component/Resources/indicator_green.png";
        private const string UnValidPath = "/ScreenManager;component/Resources/indicator_gray.png";

        /// <summary>
        /// Both ports start with the no-mapping colour and a valid indicator.
        /// </summary>
        private string mappedOneColorPath = MappedNoneColor;
        public string MappedOneColorPath
        {
            get { return mappedOneColorPath; }
            set
            {
                mappedOneColorPath = value;
                OnPropertyChanged("MappedOneColorPath");
            }
        }

        private string mappedTwoColorPath = MappedNoneColor;
        public string MappedTwoColorPath
        {
            get { return mappedTwoColorPath; }
            set
            {
                mappedTwoColorPath = value;
                OnPropertyChanged("MappedTwoColorPath");
            }
        }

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

        private string mappedTwoValidPath = ValidPath;
        public string MappedTwoValidPath
        {
            get { return mappedTwoValidPath; }
            set
            {
                mappedTwoValidPath = value;
                OnPropertyChanged("MappedTwoValidPath");
            }
        }

        public EchoSubBoardViewModel()
        {
 
        }

        /// <summary>
        /// The first switch turns mappedID into a colour, and the second routes that colour to a
        /// port by id. For example, ChangeMapID(1, 3) sets MappedTwoColorPath to MappedThreeColor.
        /// A mappedID of 0, 5 or a negative value gives MappedNoneColor. An id other than 0 or 1
        /// changes nothing.
        /// </summary>
        public void ChangeMapID(int id, int mappedID)
        {
            string targetColor = MappedNoneColor;
            switch (mappedID)
            {
                case 1:
                    targetColor = MappedOneColor;
                    break;
                case 2:
                    targetColor = MappedTwoColor;
                    break;
                case 3:
                    targetColor = MappedThreeColor;
                    break;
                case 4:
                    targetColor = MappedFourColor;
                    break;
                default:
                    targetColor = MappedNoneColor;
                    break;
            }

            switch (id)
            {
                case 0:
                    MappedOneColorPath = targetColor;
                    break;
                case 1:
                    MappedTwoColorPath = targetColor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same routing as ChangeMapID, but with the green or gray indicator path: valid picks
        /// ValidPath, and false picks UnValidPath.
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
    /// Interaction logic for EchoSubBoardItemControl.xaml
    /// </summary>
    public partial class EchoSubBoardItemControl : UserControl
    {
        /// <summary>
        /// Each control owns a separate view model, so slots never share state.
        /// </summary>
        EchoSubBoardViewModel viewModel = new EchoSubBoardViewModel();

        public EchoSubBoardItemControl()
        {
            InitializeComponent();

            this.DataContext = this.viewModel;
        }

        public void SetMapID(int id, int mappedID)
        {
            viewModel.ChangeMapID(id, mappedID);
        }

        public void SetMotherType(AthenaII_MotherType motherType)
        {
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

        /// <summary>
        /// Acts only on a double click, where ClickCount is 2. It marks the routed event handled
        /// before switching, so for any board type the click goes no further. Only SWITCH boards
        /// open a dialog. RELAY and other board types just consume the click.
        /// </summary>
        private void item1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                switch (viewModel.BoardType)
                {
                    case AthenaII_MotherType.SWITCH:
                        {
                            e.Handled = true;
                            if (viewModel.SubType != AthenaII_SubType.MATRIXOUT)
                            {
                                bool item1_Virtual = false;
                                bool item4_Virtual = false;

                                // Flags the first port as virtual for these three input sub-types.
                                if (viewModel.SubType == AthenaII_SubType.MATRIXIN ||
                                    viewModel.SubType == AthenaII_SubType.WALLINPUT1 ||
                                    viewModel.SubType == AthenaII_SubType.MATRIXIN44VGA)
                                {
                                    item1_Virtual = true;
                                }

                                // Flags the fourth port as virtual only for WALLINPUT2.
                                if (viewModel.SubType == AthenaII_SubType.WALLINPUT2)
                                {
                                    item4_Virtual = true;
                                }
                                // Opens the dialog for the first port at StartPortID. Owning it by
                                // the main window keeps it above that window. ShowDialog blocks
                                // until the user closes it.
                                Window dialog = new AthenaPage_InputPortSetupDialog(viewModel.StartPortID, item1_Virtual, item4_Virtual)
                                {
                                    ShowInTaskbar = false,
                                    Owner = System.Windows.Application.Current.MainWindow
                                };
                                dialog.ShowDialog();
                            }
                        }
                        break;
                    case AthenaII_MotherType.RELAY:
                        {
                            e.Handled = true;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same as item1_MouseLeftButtonDown except it targets the second port, StartPortID + 1.
        /// For example, with StartPortID 8 the dialog gets 9. If StartPortID was never set, it gets
        /// 0.
        /// </summary>
        private void item2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;

                switch (viewModel.BoardType)
                {
                    case AthenaII_MotherType.SWITCH:
                        {
                            e.Handled = true;
                            if (viewModel.SubType != AthenaII_SubType.MATRIXOUT)
                            {
                                bool item1_Virtual = false;
                                bool item4_Virtual = false;

                                if (viewModel.SubType == AthenaII_SubType.MATRIXIN ||
                                    viewModel.SubType == AthenaII_SubType.WALLINPUT1 ||
                                    viewModel.SubType == AthenaII_SubType.MATRIXIN44VGA)
                                {
                                    item1_Virtual = true;
                                }

                                if (viewModel.SubType == AthenaII_SubType.WALLINPUT2)
                                {
                                    item4_Virtual = true;
                                }
                                Window dialog = new AthenaPage_InputPortSetupDialog(viewModel.StartPortID + 1, item1_Virtual, item4_Virtual)
                                {
                                    Owner = System.Windows.Application.Current.MainWindow,
                                    ShowInTaskbar = false
                                };
                                dialog.ShowDialog();
                            }
                        }
                        break;
                    case AthenaII_MotherType.RELAY:
                        {
                            e.Handled = true;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Opens the output port IP setup dialog on any double click, whatever the board type. It
        /// passes the start port and the text of the ScreenManager_Dialog_EchoNetConfig application
        /// resource. FindResource throws if that key is missing.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                Window dialog = new AthenaPage_OutputPortIPSetupDialog(viewModel.StartPortID, Application.Current.FindResource("ScreenManager_Dialog_EchoNetConfig").ToString())
                {
                    ShowInTaskbar = false,
                    Owner = System.Windows.Application.Current.MainWindow
                };
                dialog.ShowDialog();
            }
        }
    }
}
