/*
 * Shows one I/O sub-board slot as a WPF user control whose visuals come from SubBoardViewModel2
 * through data binding, and opens a port setup or test dialog when one of its port items is
 * double-clicked. Callers push board state in through the Set methods. SetSubType picks the icon,
 * label, item visibilities and width. SetMotherType records the board type and, in the Apollo
 * application, toggles the mask elements. SetStartPortID fixes the first port number, and SetMapID
 * and SetValid recolour the mapping and status indicators. At click time DoubleClickedEvent reads
 * StartPortID, BoardType and SubType to turn the clicked item into a port number and choose a
 * dialog, so these need to be set before a user double-clicks; until then BoardType is None and
 * StartPortID is -1.
 */
namespace Valtano.Frameworks.ScreenManager.UserControls
{
    using EvdeVex.Common.DefineKeys;
    using EvdeVex.Common.DefineKeys.AthenaII;
    using EvdeVex.Common.MVVM;
    using EvdeVex.Core.Services;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class IOSubBoardItemControl2 : UserControl
    {
        /// <summary>
        /// Created once per control and used as its DataContext, so the Set methods and the click
        /// handlers work on the same instance the bindings read.
        /// </summary>
        private SubBoardViewModel2 viewModel = new SubBoardViewModel2();

        public IOSubBoardItemControl2()
        {
            InitializeComponent();

            // Every binding in the control's markup reads from this view model, so the Set methods
            // change the display only by changing it.
            DataContext = viewModel;

            // In the Apollo application the control starts with the element named mask shown and
            // mask1, mask2, mask4 and mask5 collapsed, before any board type is known;
            // SetMotherType later keeps this layout only for Output boards. Outside Apollo the
            // masks keep the visibility the markup gives them.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
            {
                mask.Visibility = Visibility.Visible;
                mask1.Visibility = Visibility.Collapsed;
                mask2.Visibility = Visibility.Collapsed;
                mask4.Visibility = Visibility.Collapsed;
                mask5.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Forwards to ChangeMapID: id selects which of the two mapping colour slots (0 or 1) to
        /// recolour and mappedID selects the colour.
        /// </summary>
        public void SetMapID(int id, int mappedID)
        {
            viewModel.ChangeMapID(id, mappedID);
        }

        /// <summary>
        /// Stores the sub-type and updates label, icon, item visibilities and width through
        /// ChangeType; DoubleClickedEvent later reads the stored SubType to choose a dialog.
        /// </summary>
        public void SetSubType(AthenaII_SubType type)
        {
            viewModel.ChangeType(type);
        }

        public void SetMotherType(AthenaII_MotherType motherType)
        {
            // BoardType is a plain field, so assigning it raises no change notification; it is
            // read only by DoubleClickedEvent and by the mask logic below.
            viewModel.BoardType = motherType;

            // Only the Apollo application touches the masks here. Output boards get the same mask
            // layout the constructor sets, and any other board type collapses all five, so an
            // Input board in Apollo ends with no mask shown. Outside Apollo this method only
            // records the board type.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
            {
                if (viewModel.BoardType == AthenaII_MotherType.Output)
                {
                    mask.Visibility = Visibility.Visible;
                    mask1.Visibility = Visibility.Collapsed;
                    mask2.Visibility = Visibility.Collapsed;
                    mask4.Visibility = Visibility.Collapsed;
                    mask5.Visibility = Visibility.Collapsed;

                }
                else
                {
                    mask.Visibility = Visibility.Collapsed;
                    mask1.Visibility = Visibility.Collapsed;
                    mask2.Visibility = Visibility.Collapsed;
                    mask4.Visibility = Visibility.Collapsed;
                    mask5.Visibility = Visibility.Collapsed;
                }
            }
            
        }

        /// <summary>
        /// The first port number of this slot; the item handlers add 0 to 3 to it. It stays -1
        /// until this is called.
        /// </summary>
        public void SetStartPortID(int portID)
        {
            viewModel.StartPortID = portID;
        }

        /// <summary>
        /// Forwards to ChangeValid; ids 0 to 3 pick one of the four status indicators, and other
        /// ids change nothing.
        /// </summary>
        public void SetValid(int id, bool valid)
        {
            viewModel.ChangeValid(id, valid);
        }

        /// <summary>
        /// Only a double click (ClickCount of 2) acts; the first click of the pair passes through
        /// unhandled. Marking the event handled stops it routing further to parent elements. item1
        /// stands for the first port, StartPortID itself.
        /// </summary>
        private void item1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                DoubleClickedEvent(viewModel.StartPortID);
            }
        }

        /// <summary>
        /// Same pattern as item1_MouseLeftButtonDown, for the second port: StartPortID + 1, e.g. 9
        /// when StartPortID is 8.
        /// </summary>
        private void item2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                DoubleClickedEvent(viewModel.StartPortID + 1);
            }
        }

        /// <summary>
        /// There is no item3 handler; item4 maps to the third port, StartPortID + 2.
        /// </summary>
        private void item4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                DoubleClickedEvent(viewModel.StartPortID + 2);
            }
        }

        /// <summary>
        /// item5 maps to the fourth port, StartPortID + 3, so the four handlers together cover
        /// StartPortID to StartPortID + 3.
        /// </summary>
        private void item5_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                DoubleClickedEvent(viewModel.StartPortID + 3);
            }
        }

        /// <summary>
        /// Chooses and opens a modal dialog for the given port from the application type and the
        /// view model's BoardType and SubType. Nothing opens while BoardType is still None, and in
        /// the Apollo application nothing opens for boards other than Output. Every dialog is owned
        /// by the main window and kept out of the taskbar, and ShowDialog blocks until the user
        /// closes it.
        /// </summary>
        private void DoubleClickedEvent(int portID)
        {
            if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
            {
                // In Apollo, sub-types IP, IP_S and H265 pass true as the second argument; every
                // other sub-type, NO_CARD included, passes false and still opens the dialog.
                if (viewModel.BoardType == AthenaII_MotherType.Output)
                {
                    bool isAudio = false;
                    if (viewModel.SubType == AthenaII_SubType.IP ||
                        viewModel.SubType == AthenaII_SubType.IP_S ||
                        viewModel.SubType == AthenaII_SubType.H265)
                    {
                        isAudio = true;
                    }

                    // The dialog receives the clicked port number unchanged; the KVM shift used
                    // outside Apollo does not apply here.
                    Valtano.Frameworks.ApolloScreenManager.Views.Dialogs.ApolloOutputResolution dialog = new Valtano.Frameworks.ApolloScreenManager.Views.Dialogs.ApolloOutputResolution(portID, isAudio);
                    dialog.ShowInTaskbar = false;
                    // Setting the owner keeps the dialog above the main window and minimises it
                    // together with that window.
                    dialog.Owner = System.Windows.Application.Current.MainWindow;
                    dialog.ShowDialog();
                }
            }
            else
            {
                // Outside Apollo, input boards open the input port setup dialog unless the slot
                // holds NO_CARD.
                if (viewModel.BoardType == AthenaII_MotherType.Input)
                {
                    if (viewModel.SubType != AthenaII_SubType.NO_CARD)
                    {
                        // KVM slots skip any slot whose StartPortID is a multiple of 4 and
                        // otherwise shift the port number down by 2. For example, with StartPortID
                        // 6 a double click on item4 gives 8, then 6; with StartPortID 8 no item
                        // opens anything. The test reads StartPortID rather than the clicked port,
                        // so it applies to the whole slot.
                        if (viewModel.SubType == AthenaII_SubType.KVM)
                        {
                            if (viewModel.StartPortID % 4 == 0)
                            {
                                return;
                            }
                            portID -= 2;
                        }
                        // isAudio is true for IP, IP_S and H265 and hrVideo only for CVBS_4X2;
                        // since only one sub-type is stored, both are never true at once.
                        bool isAudio = false;
                        bool hrVideo = false;
                        if (viewModel.SubType == AthenaII_SubType.IP ||
                            viewModel.SubType == AthenaII_SubType.IP_S ||
                            viewModel.SubType == AthenaII_SubType.H265)
                        {
                            isAudio = true;
                        }
                        if (viewModel.SubType == AthenaII_SubType.CVBS_4X2)
                        {
                            hrVideo = true;
                        }
                        // Receives the port number after any KVM shift.
                        Valtano.Frameworks.ScreenManager.Views.Dialogs.AthenaPage_InputPortSetupDialog dialog = new Valtano.Frameworks.ScreenManager.Views.Dialogs.AthenaPage_InputPortSetupDialog(portID, isAudio, hrVideo);
                        dialog.ShowInTaskbar = false;
                        dialog.Owner = System.Windows.Application.Current.MainWindow;
                        dialog.ShowDialog();
                    }
                }
                else if (viewModel.BoardType == AthenaII_MotherType.Output)
                {
                    // Output boards outside Apollo apply the same KVM skip and shift as input
                    // boards before opening the output test dialog.
                    if (viewModel.SubType == AthenaII_SubType.KVM)
                    {
                        if (viewModel.StartPortID % 4 == 0)
                        {
                            return;
                        }
                        portID -= 2;
                    }
                    // IP, IP_S and H265 open the test dialog with true as the last argument, other
                    // sub-types with false, and NO_CARD opens nothing. The first argument is 1 in
                    // both calls.
                    if (viewModel.SubType == AthenaII_SubType.IP ||
                        viewModel.SubType == AthenaII_SubType.IP_S ||
                        viewModel.SubType == AthenaII_SubType.H265)
                    {
                        Valtano.Frameworks.ScreenManager.Views.Dialogs.ScreenPage_OutputTestDialog dialog = new Valtano.Frameworks.ScreenManager.Views.Dialogs.ScreenPage_OutputTestDialog(1, portID, true);
                        dialog.ShowInTaskbar = false;
                        dialog.Owner = System.Windows.Application.Current.MainWindow;
                        dialog.ShowDialog();
                    }
                    else
                    {
                        if (viewModel.SubType != AthenaII_SubType.NO_CARD)
                        {
                            Valtano.Frameworks.ScreenManager.Views.Dialogs.ScreenPage_OutputTestDialog dialog = new Valtano.Frameworks.ScreenManager.Views.Dialogs.ScreenPage_OutputTestDialog(1, portID, false);
                            dialog.ShowInTaskbar = false;
                            dialog.Owner = System.Windows.Application.Current.MainWindow;
                            dialog.ShowDialog();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binding source for IOSubBoardItemControl2. It holds the slot's sub-type, board type and
    /// first port, and exposes label, icon path, item visibilities, width and indicator images as
    /// properties that raise change notifications through BindableBase's OnPropertyChanged.
    /// ChangeType, ChangeMapID and ChangeValid translate board state into those display values.
    /// </summary>
    public class SubBoardViewModel2 : BindableBase
    {
        #region Const
        //IO_Type
        private const string CVBSPath      = "/ScreenManager;component/Resources/cvbs2.png";
        /// <summary>
        /// Pack URIs of images in the ScreenManager assembly; they are bound as plain strings, so
        /// the build does not check a wrong path.
        /// </summary>
        private const string CVBS4x2Path   = "/ScreenManager;component/Resources/cvbs_4x2_2.png";
        private const string DVIPath       = "/ScreenManager;component/Resources/dvi2.png";
        /// <summary>
        /// KVMPath and SPFPath name the same image; ChangeType uses SPFPath for KVM, SFP_G and
        /// SFP_4K.
        /// </summary>
        private const string KVMPath       = "/ScreenManager;component/Resources/spf52.png";
        private const string DPPath        = "/ScreenManager;component/Resources/dp2.png";
        private const string HDMIPath      = "/ScreenManager;component/Resources/hdmi2.png";
        private const string NETPath       = "/ScreenManager;component/Resources/net2.png";
        private const string NONEPath      = "/ScreenManager;component/Resources/none2.png";
        private const string SDIPath       = "/ScreenManager;component/Resources/sdi2.png";
        private const string SDI_GPath     = "/ScreenManager;component/Resources/sdi_g2.png";
        private const string VGAPath       = "/ScreenManager;component/Resources/vga2.png";
        private const string SPFPath       = "/ScreenManager;component/Resources/spf52.png";
        private const string SPF_25Path    = "/ScreenManager;component/Resources/spf2.png";
        /// <summary>
        /// The two states of every status indicator, chosen by ChangeValid.
        /// </summary>
        private const string ValidPath     = "/ScreenManager;component/Resources/indicator_green.png";
        private const string UnValidPath   = "/ScreenManager;component/Resources/indicator_gray.png";
        /// <summary>
        /// ARGB hex colour strings, one for each mapping value 0 to 4, chosen by ChangeMapID.
        /// </summary>
        private const string MappedNoneColor = "#FF898787";
        private const string MappedOneColor = "#FF0621F4";
        private const string MappedTwoColor = "#FF06F482";
        private const string MappedThreeColor = "#FFF4D906";
        private const string MappedFourColor = "#FFF406A8";
        #endregion

        #region Member
        /// <summary>
        /// Public fields rather than notifying properties, so bindings never see changes to them;
        /// they are read by the control's double-click and mask logic. StartPortID is -1 until
        /// SetStartPortID assigns it.
        /// </summary>
        public AthenaII_MotherType BoardType = AthenaII_MotherType.None;
        public AthenaII_SubType SubType = AthenaII_SubType.NO_CARD;
        public int StartPortID = -1;

        private string typeName = string.Empty;
        /// <summary>
        /// ItemWidth is 70 for every sub-type except KVM, which sets 30.
        /// </summary>
        private int itemWidth = 70;
        /// <summary>
        /// SecondLedVisible is set to Visible only by the KVM case of ChangeType, and no other case
        /// sets it back.
        /// </summary>
        private Visibility secondLed = Visibility.Collapsed;
        private Visibility item2Visible = Visibility.Collapsed;
        private Visibility item4Visible = Visibility.Collapsed;
        private Visibility item5Visible = Visibility.Collapsed;
        private Visibility audioVisible = Visibility.Collapsed;
        private Visibility audioVisible2 = Visibility.Collapsed;
        /// <summary>
        /// These initial values equal VGAPath, MappedNoneColor and UnValidPath, so before any
        /// Change call the slot shows the VGA icon, the unmapped colour and the gray indicator
        /// image.
        /// </summary>
        private string imagePath = "/ScreenManager;component/Resources/vga2.png";
        private string mappedOneColorPath = "#FF898787";
        private string mappedTwoColorPath = "#FF898787";
        private string mappedOneValidPath = "/ScreenManager;component/Resources/indicator_gray.png";
        private string mappedTwoValidPath = "/ScreenManager;component/Resources/indicator_gray.png";
        private string mappedThreeValidPath = "/ScreenManager;component/Resources/indicator_gray.png";
        private string mappedFourValidPath = "/ScreenManager;component/Resources/indicator_gray.png";

        #endregion

        #region Property

        public string TypeName
        {
            get { return typeName; }
            // Each setter raises change notification with the property's name as a string, even
            // when the value is unchanged; the string has to match the property name for bindings
            // to update.
            set { typeName = value; OnPropertyChanged("TypeName"); }
        }

        public int ItemWidth
        {
            get { return itemWidth; }
            set { itemWidth = value; OnPropertyChanged("ItemWidth"); }
        }

        public Visibility SecondLedVisible
        {
            get { return secondLed; }
            set { secondLed = value; OnPropertyChanged("SecondLedVisible"); }
        }

        /// <summary>
        /// Declared without an initializer, so it starts at Visibility.Visible, the enum's zero
        /// value; only the default case of ChangeType changes it, to Collapsed.
        /// </summary>
        private Visibility item1Visible;
        public Visibility Item1Visible
        {
            get { return item1Visible; }
            set { item1Visible = value; OnPropertyChanged("Item1Visible"); }
        }

        public Visibility Item2Visible
        {
            get { return item2Visible; }
            set { item2Visible = value; OnPropertyChanged("Item2Visible"); }
        }

        public Visibility Item4Visible
        {
            get { return item4Visible; }
            set { item4Visible = value; OnPropertyChanged("Item4Visible"); }
        }

        public Visibility Item5Visible
        {
            get { return item5Visible; }
            set { item5Visible = value; OnPropertyChanged("Item5Visible"); }
        }

        public Visibility AudioVisible
        {
            get { return audioVisible; }
            set { audioVisible = value; OnPropertyChanged("AudioVisible"); }
        }

        public Visibility AudioVisible2
        {
            get { return audioVisible2; }
            set { audioVisible2 = value; OnPropertyChanged("AudioVisible2"); }
        }

        public string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; OnPropertyChanged("ImagePath"); }
        }

        public string MappedOneColorPath
        {
            get { return mappedOneColorPath; }
            set { mappedOneColorPath = value; OnPropertyChanged("MappedOneColorPath"); }
        }

        public string MappedTwoColorPath
        {
            get { return mappedTwoColorPath; }
            set { mappedTwoColorPath = value; OnPropertyChanged("MappedTwoColorPath"); }
        }

        public string MappedOneValidPath
        {
            get { return mappedOneValidPath; }
            set { mappedOneValidPath = value; OnPropertyChanged("MappedOneValidPath"); }
        }

        public string MappedTwoValidPath
        {
            get { return mappedTwoValidPath; }
            set { mappedTwoValidPath = value; OnPropertyChanged("MappedTwoValidPath"); }
        }

        public string MappedThreeValidPath
        {
            get { return mappedThreeValidPath; }
            set { mappedThreeValidPath = value; OnPropertyChanged("MappedThreeValidPath"); }
        }

        public string MappedFourValidPath
        {
            get { return mappedFourValidPath; }
            set { mappedFourValidPath = value; OnPropertyChanged("MappedFourValidPath"); }
        }

        #endregion

        #region function
        /// <summary>
        /// Stores the sub-type and sets the display properties that the type decides. Each named
        /// case except NO_CARD sets TypeName, ImagePath, the Item2, Item4 and Item5 visibilities,
        /// both audio visibilities and ItemWidth, so switching between those types leaves no stale
        /// values in them; none of the named cases touches Item1Visible. For example, HDMI shows
        /// Item2 while HDMI_H collapses it.
        /// </summary>
        public void ChangeType(AthenaII_SubType type)
        {
            SubType = type;
            switch (SubType)
            {
                case AthenaII_SubType.DVI:
                    TypeName = "DVI";
                    ImagePath = DVIPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                // KVM is the only case that shows items 2, 4 and 5 together and the second LED,
                // and the only one with width 30; its label is just K.
                case AthenaII_SubType.KVM:
                    TypeName = "K";
                    ImagePath = SPFPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Visible;
                    Item5Visible = Visibility.Visible;
                    AudioVisible = Visibility.Collapsed;
                    SecondLedVisible = Visibility.Visible;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 30;
                    break;
                case AthenaII_SubType.HDMI:
                    TypeName = "HDMI";
                    ImagePath = HDMIPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.HDMI_H:
                    TypeName = "HDMI_H";
                    ImagePath = HDMIPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.SDI:
                    TypeName = "SDI";
                    ImagePath = SDIPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.SFP_G:
                    TypeName = "SFP";
                    ImagePath = SPFPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.SFP_4K:
                    TypeName = "SFP_4K";
                    ImagePath = SPFPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.IP:
                    TypeName = "IP";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.IP_S:
                    TypeName = "IP_S";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.H265:
                    TypeName = "H265";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.CVBS_1X2:
                    TypeName = "CVBS_1x2";
                    ImagePath = CVBSPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                // CVBS_4X2 is the only case that shows AudioVisible2, and DUAL_LINK below is the
                // only one that shows AudioVisible.
                case AthenaII_SubType.CVBS_4X2:
                    TypeName = "CVBS_4x2";
                    ImagePath = CVBS4x2Path;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Visible;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.DUAL_LINK:
                    TypeName = "DUAL LINK";
                    ImagePath = DVIPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Visible;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.DP:
                    TypeName = "DP";
                    ImagePath = DPPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.VGA:
                    TypeName = "VGA";
                    ImagePath = VGAPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.SFP_2_5G:
                    TypeName = "SFP_2_5G";
                    ImagePath = SPF_25Path;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.YPBPR:
                    TypeName = "YPBPR";
                    ImagePath = VGAPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.SDI_G:
                    TypeName = "SDI_G";
                    ImagePath = SDI_GPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.HDBASE_T:
                    TypeName = "HDBase-T";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                case AthenaII_SubType.HDBASE_T_4K:
                    TypeName = "HDBase-T_4k";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
                // NO_CARD changes only label, icon and width; every visibility property keeps the
                // value left by the previously applied type.
                case AthenaII_SubType.NO_CARD:
                    TypeName = "Unknow";
                    ImagePath = NONEPath;
                    ItemWidth = 70;
                    break;
                // Any sub-type without a case collapses every item, Item1 included, while TypeName
                // and ImagePath keep their previous values.
                default:
                    Item2Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    Item1Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 70;
                    break;
            }
        }

        /// <summary>
        /// Picks a colour from mappedID and writes it to one of two colour slots chosen by id.
        /// mappedID 1 to 4 each give their own colour, while 0, negatives and anything above 4 give
        /// MappedNoneColor. Ids are zero-based: id 0 sets MappedOneColorPath, id 1 sets
        /// MappedTwoColorPath, and other ids change nothing. Example: ChangeMapID(1, 3) sets
        /// MappedTwoColorPath to MappedThreeColor.
        /// </summary>
        public void ChangeMapID(int id, int mappedID)
        {
            string sColor = MappedNoneColor;
            switch (mappedID)
            {
                case 1:
                    sColor = MappedOneColor;
                    break;
                case 2:
                    sColor = MappedTwoColor;
                    break;
                case 3:
                    sColor = MappedThreeColor;
                    break;
                case 4:
                    sColor = MappedFourColor;
                    break;
                case 0:
                default:
                    sColor = MappedNoneColor;
                    break;
            }

            switch (id)
            {
                case 0:
                    MappedOneColorPath = sColor;
                    break;
                case 1:
                    MappedTwoColorPath = sColor;
                    break;
            }
        }

        /// <summary>
        /// Chooses the green or gray indicator image from valid and stores it in the slot picked by
        /// id. Ids 0 to 3 map to MappedOneValidPath through MappedFourValidPath, so ids are
        /// zero-based though the names count from one, and other ids change nothing. Example:
        /// ChangeValid(2, true) sets MappedThreeValidPath to ValidPath.
        /// </summary>
        public void ChangeValid(int id, bool valid)
        {
            string sValid = UnValidPath;
            if (valid)
            {
                sValid = ValidPath;
            }

            switch (id)
            {
                case 0:
                    MappedOneValidPath = sValid;
                    break;
                case 1:
                    MappedTwoValidPath = sValid;
                    break;
                case 2:
                    MappedThreeValidPath = sValid;
                    break;
                case 3:
                    MappedFourValidPath = sValid;
                    break;
            }
        }

        #endregion
    }
}
