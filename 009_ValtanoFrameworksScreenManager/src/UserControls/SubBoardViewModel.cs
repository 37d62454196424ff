/*
 * Holds the display state for one sub-board slot and turns board facts into bindable values. A
 * sub-type becomes a label, an image resource path, item and audio visibilities and an item width.
 * A mapping number becomes an ARGB colour string for one of two slots, and a valid flag becomes
 * one of two indicator image paths for one of four slots. Every bindable property raises
 * OnPropertyChanged with its own name on each set, even when the value is unchanged. BoardType,
 * SubType and StartPortID are plain public fields, so writing them raises no notification; the
 * owning control reads them to decide which dialog a double-click opens.
 */
using System.Windows;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// Inherits OnPropertyChanged from BindableBase. Each setter below funnels through it so that
    /// bound views refresh.
    /// </summary>
    public class SubBoardViewModel : BindableBase
    {
        /// <summary>
        /// Pack URIs into the ScreenManager assembly's Resources folder, used by ChangeType as
        /// ImagePath values. KVMPath and SPFPath name the same file, so KVM and SFP slots show the
        /// same image.
        /// </summary>
        private const string CVBSPath = "/ScreenManager;component/Resources/cvbs.png";
        private const string CVBS4X2Path = "/ScreenManager;component/Resources/cvbs_4x2.png";
        private const string DVIPath = "/ScreenManager;component/Resources/dvi.png";
        private const string KVMPath = "/ScreenManager;component/Resources/spf5.png";
        private const string DPPath = "/ScreenManager;component/Resources/dp.png";
        private const string HDMIPath = "/ScreenManager;component/Resources/hdmi.png";
        private const string NETPath = "/ScreenManager;component/Resources/net.png";
        private const string NONEPath = "/ScreenManager;component/Resources/none.png";
        private const string SDIPath = "/ScreenManager;component/Resources/sdi.png";
        private const string SDI_GPath = "/ScreenManager;component/Resources/sdi_g.png";
        private const string VGAPath = "/ScreenManager;component/Resources/vga.png";
        private const string SPFPath = "/ScreenManager;component/Resources/spf5.png";
        private const string SPF_25Path = "/ScreenManager;component/Resources/spf.png";

        /// <summary>
        /// Indicator images used by ChangeValid: ValidPath for true and UnValidPath for false.
        /// UnValidPath is also the starting value of all four indicator properties.
        /// </summary>
        private const string ValidPath = "/ScreenManager;component/Resources/indicator_green.png";
        private const string UnValidPath = "/ScreenManager;component/Resources/indicator_gray.png";

        /// <summary>
        /// ARGB colour strings chosen by ChangeMapID for mapping numbers 0 to 4. MappedNoneColor is
        /// also the fallback for any other number and the starting value of both colour properties.
        /// </summary>
        private const string MappedNoneColor = "#FF898787";
        private const string MappedOneColor = "#FF0621F4";
        private const string MappedTwoColor = "#FF06F482";
        private const string MappedThreeColor = "#FFF4D906";
        private const string MappedFourColor = "#FFF406A8";

        /// <summary>
        /// These are public fields rather than properties, so changing them raises no change
        /// notification. The owning control sets BoardType, ChangeType sets SubType, and
        /// StartPortID stays -1 until the control's SetStartPortID is called.
        /// </summary>
        public AthenaII_MotherType BoardType = AthenaII_MotherType.None;
        public AthenaII_SubType SubType = AthenaII_SubType.UnKnown;
        public int StartPortID = -1;


        /// <summary>
        /// Label text for the sub-type. It stays empty until ChangeType sets it, and a sub-type
        /// with no case keeps whatever label was set before.
        /// </summary>
        private string typeName = string.Empty;
        public string TypeName
        {
            get
            {
                return typeName;
            }
            set
            {
                typeName = value;
                OnPropertyChanged("TypeName");
            }
        }

        /// <summary>
        /// ChangeType sets this to 25 for KVM and to 60 in every other case, including UnKnown and
        /// the default branch.
        /// </summary>
        private int itemWidth = 60;
        public int ItemWidth
        {
            get
            {
                return itemWidth;
            }
            set
            {
                itemWidth = value;
                OnPropertyChanged("ItemWidth");
            }
        }

        /// <summary>
        /// Starts collapsed, and only the KVM case in ChangeType writes it, setting it to Visible.
        /// </summary>
        private Visibility secondLed = Visibility.Collapsed;
        public Visibility SecondLedVisible
        {
            get
            {
                return secondLed;
            }
            set
            {
                secondLed = value;
                OnPropertyChanged("SecondLedVisible");
            }
        }

        /// <summary>
        /// Has no initializer, so it starts at default(Visibility), which is Visible. Only the
        /// default branch of ChangeType writes it, setting it to Collapsed.
        /// </summary>
        private Visibility item1Visible;
        public Visibility Item1Visible
        {
            get
            {
                return item1Visible;
            }
            set
            {
                item1Visible = value;
                OnPropertyChanged("Item1Visible");
            }
        }

        /// <summary>
        /// Starts collapsed. ChangeType shows item 2 for DVI, KVM, HDMI, SDI, SFP, CVBS_1X2, VGA,
        /// SFP_2_5G, YPBPR, SDI_G and HDBASE_T.
        /// </summary>
        private Visibility item2Visible = Visibility.Collapsed;
        public Visibility Item2Visible
        {
            get
            {
                return item2Visible;
            }
            set
            {
                item2Visible = value;
                OnPropertyChanged("Item2Visible");
            }
        }

        /// <summary>
        /// Items 4 and 5 start collapsed and are shown only by the KVM case. Together with items 1
        /// and 2, this makes the four entries the control's double-click handlers map to ports.
        /// </summary>
        private Visibility item4Visible = Visibility.Collapsed;
        public Visibility Item4Visible
        {
            get
            {
                return item4Visible;
            }
            set
            {
                item4Visible = value;
                OnPropertyChanged("Item4Visible");
            }
        }

        private Visibility item5Visible = Visibility.Collapsed;
        public Visibility Item5Visible
        {
            get
            {
                return item5Visible;
            }
            set
            {
                item5Visible = value;
                OnPropertyChanged("Item5Visible");
            }
        }

        /// <summary>
        /// Only DUAL_LINK shows the first audio element, and only CVBS_4X2 shows the second. Every
        /// other named case except UnKnown collapses both.
        /// </summary>
        private Visibility audioVisible = Visibility.Collapsed;
        public Visibility AudioVisible
        {
            get
            {
                return audioVisible;
            }
            set
            {
                audioVisible = value;
                OnPropertyChanged("AudioVisible");
            }
        }

        private Visibility audioVisible2 = Visibility.Collapsed;
        public Visibility AudioVisible2
        {
            get
            {
                return audioVisible2;
            }
            set
            {
                audioVisible2 = value;
                OnPropertyChanged("AudioVisible2");
            }
        }

        /// <summary>
        /// Starts on the VGA image before any ChangeType call. The UnKnown case switches it to the
        /// none image, and the default branch leaves it as it was.
        /// </summary>
        private string imagePath = VGAPath;
        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Colour strings for mapping slots 0 and 1, written by ChangeMapID.
        /// </summary>
        private string mappedOneColorPath = MappedNoneColor;
        public string MappedOneColorPath
        {
            get
            {
                return mappedOneColorPath;
            }
            set
            {
                mappedOneColorPath = value;
                OnPropertyChanged("MappedOneColorPath");
            }
        }

        private string mappedTwoColorPath = MappedNoneColor;
        public string MappedTwoColorPath
        {
            get
            {
                return mappedTwoColorPath;
            }
            set
            {
                mappedTwoColorPath = value;
                OnPropertyChanged("MappedTwoColorPath");
            }
        }

        /// <summary>
        /// Indicator image paths for slots 0 to 3, written by ChangeValid. All four start on
        /// UnValidPath.
        /// </summary>
        private string mappedOneValidPath = UnValidPath;
        public string MappedOneValidPath
        {
            get
            {
                return mappedOneValidPath;
            }
            set
            {
                mappedOneValidPath = value;
                OnPropertyChanged("MappedOneValidPath");
            }
        }

        private string mappedTwoValidPath = UnValidPath;
        public string MappedTwoValidPath
        {
            get
            {
                return mappedTwoValidPath;
            }
            set
            {
                mappedTwoValidPath = value;
                OnPropertyChanged("MappedTwoValidPath");
            }
        }

        private string mappedThreeValidPath = UnValidPath;
        public string MappedThreeValidPath
        {
            get
            {
                return mappedThreeValidPath;
            }
            set
            {
                mappedThreeValidPath = value;
                OnPropertyChanged("MappedThreeValidPath");
            }
        }

        private string mappedFourValidPath = UnValidPath;
        public string MappedFourValidPath
        {
            get
            {
                return mappedFourValidPath;
            }
            set
            {
                mappedFourValidPath = value;
                OnPropertyChanged("MappedFourValidPath");
            }
        }

        /// <summary>
        /// Records the sub-type and updates the bound display state. Every named case sets
        /// TypeName, ImagePath and ItemWidth. Except for UnKnown, each named case also sets the
        /// item 2, 4 and 5 visibilities and both audio visibilities, so those values do not depend
        /// on the previous sub-type. Sub-types with no case fall to default, which collapses items
        /// 1, 2, 4 and 5 and both audio elements but keeps the previous label and image.
        /// </summary>
        public void ChangeType(AthenaII_SubType type)
        {
            // Stored first, so the owning control's double-click logic sees the new sub-type even
            // when it falls to the default branch.
            SubType = type;

            switch (SubType)
            {
                #region XL

                case AthenaII_SubType.DVI:
                    TypeName = "DVI";
                    ImagePath = DVIPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                // KVM is the only case that shows items 4 and 5 and the second LED. It also
                // narrows ItemWidth to 25, where every other case uses 60.
                case AthenaII_SubType.KVM:
                    TypeName = "K";
                    ImagePath = KVMPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Visible;
                    Item5Visible = Visibility.Visible;
                    AudioVisible = Visibility.Collapsed;
                    SecondLedVisible = Visibility.Visible;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 25;
                    break;

                case AthenaII_SubType.HDMI:
                    TypeName = "HDMI";
                    ImagePath = HDMIPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                // Unlike HDMI, this case collapses item 2, leaving item 1 as the single entry.
                // SFP_4K, IP, IP_S, H265, CVBS_4X2, DUAL_LINK, DP and HDBASE_T_4K do the same.
                case AthenaII_SubType.HDMI_H:
                    TypeName = "HDMI_H";
                    ImagePath = HDMIPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.SDI:
                    TypeName = "SDI";
                    ImagePath = SDIPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.SFP:
                    TypeName = "SFP";
                    ImagePath = SPFPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.SFP_4K:
                    TypeName = "SFP_4K";
                    ImagePath = SPFPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                // IP, IP_S and H265 share the network image. These three are also the sub-types
                // the owning control flags as 4K when it opens a dialog.
                case AthenaII_SubType.IP:
                    TypeName = "IP";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.IP_S:
                    TypeName = "IP_S";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.H265:
                    TypeName = "H265";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.CVBS_1X2:
                    TypeName = "CVBS_1x2";
                    ImagePath = CVBSPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                // Shows the second audio element, and item 2 stays collapsed.
                case AthenaII_SubType.CVBS_4X2:
                    TypeName = "CVBS_4x2";
                    ImagePath = CVBS4X2Path;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Visible;
                    ItemWidth = 60;
                    break;

                // Reuses the DVI image and shows the first audio element.
                case AthenaII_SubType.DUAL_LINK:
                    TypeName = "DUAL LINK";
                    ImagePath = DVIPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Visible;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.DP:
                    TypeName = "DP";
                    ImagePath = DPPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.VGA:
                    TypeName = "VGA";
                    ImagePath = VGAPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.SFP_2_5G:
                    TypeName = "SFP_2_5G";
                    ImagePath = SPF_25Path;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                // YPBPR reuses the VGA image.
                case AthenaII_SubType.YPBPR:
                    TypeName = "YPBPR";
                    ImagePath = VGAPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.SDI_G:
                    TypeName = "SDI_G";
                    ImagePath = SDI_GPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                // Both HDBase-T cases reuse the network image, but only this plain case shows item
                // 2.
                case AthenaII_SubType.HDBASE_T:
                    TypeName = "HDBase-T";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Visible;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                case AthenaII_SubType.HDBASE_T_4K:
                    TypeName = "HDBase-T_4k";
                    ImagePath = NETPath;
                    Item2Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;
                    break;

                // Sets only the label, image and width, so the item and audio visibilities keep
                // their values from the previous sub-type.
                case AthenaII_SubType.UnKnown:
                    TypeName = "Unknow";
                    ImagePath = NONEPath;
                    ItemWidth = 60;
                    break;

                #endregion

                #region Athena2

                // Reached by any sub-type without a case above. It is the only branch that
                // collapses item 1, and it leaves TypeName and ImagePath unchanged.
                default:
                    Item2Visible = Visibility.Collapsed;
                    AudioVisible = Visibility.Collapsed;
                    Item1Visible = Visibility.Collapsed;
                    Item4Visible = Visibility.Collapsed;
                    Item5Visible = Visibility.Collapsed;
                    AudioVisible2 = Visibility.Collapsed;
                    ItemWidth = 60;

                    break;
                #endregion                
            }
        }

        /// <summary>
        /// Maps a mapping number to a colour and writes it to one of two slots. mappedID 1 to 4
        /// pick the matching colour, while 0 and any other value, including negatives, give
        /// MappedNoneColor. id 0 targets MappedOneColorPath, id 1 targets MappedTwoColorPath, and
        /// any other id changes nothing. Example: ChangeMapID(1, 3) sets MappedTwoColorPath to
        /// MappedThreeColor.
        /// </summary>
        public void ChangeMapID(int id, int mappedID)
        {
            string colorPath = MappedNoneColor;

            switch (mappedID)
            {
                case 0:
                    colorPath = MappedNoneColor;
                    break;

                case 1:
                    colorPath = MappedOneColor;
                    break;

                case 2:
                    colorPath = MappedTwoColor;
                    break;

                case 3:
                    colorPath = MappedThreeColor;
                    break;

                case 4:
                    colorPath = MappedFourColor;
                    break;

                default:
                    colorPath = MappedNoneColor;
                    break;
            }

            // The colour is chosen before the slot, so an id other than 0 or 1 still computes a
            // colour but then discards it.
            switch (id)
            {
                case 0:
                    MappedOneColorPath = colorPath;
                    break;

                case 1:
                    MappedTwoColorPath = colorPath;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Writes ValidPath or UnValidPath to one of four indicator slots. id 0 to 3 select
        /// MappedOneValidPath through MappedFourValidPath, and any other id is ignored. Example:
        /// ChangeValid(2, true) sets MappedThreeValidPath to ValidPath.
        /// </summary>
        public void ChangeValid(int id, bool valid)
        {
            string validPath = UnValidPath;

            if (valid)
            {
                validPath = ValidPath;
            }
            
            switch (id)
            {
                case 0:
                    MappedOneValidPath = validPath;
                    break;

                case 1:
                    MappedTwoValidPath = validPath;
                    break;

                case 2:
                    MappedThreeValidPath = validPath;
                    break;

                case 3:
                    MappedFourValidPath = validPath;
                    break;

                default:
                    break;
            }
        }
    }
}
