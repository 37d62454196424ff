/*
 * Holds one node of an input-signal tree for WPF binding: identity and parent and port numbers,
 * names, a 16:9 card size, a preview bitmap, and a Children collection of nested items. The
 * constructor reads the current theme once and fills the instance icon-path fields from either the
 * black-theme set or the blue constant set, so later theme changes do not affect an item that is
 * already built. Icon is derived by ChangeIcon from Type and IsValid, and both setters call it
 * after storing their value, so either order of assignment ends with the same image. Setting
 * IsValid on an item that is not a sub-channel also pushes the same value down to its Children.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Imaging;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.Theme.Themes;

namespace Valtano.Frameworks.ScreenManager.Models
{
    /// <summary>
    /// 输入列表项，信号树的数据源
    /// </summary>
    public class SignalListItem : BindableBase
    {
        // 名称图标（按主题区分蓝色风格与黑色风格）
        private const string FilePath = "/ScreenManager;component/Resources/signal_folder.png";
        /// <summary>
        /// Blue-style images for a valid input, one per icon family; the constructor copies these
        /// into the instance fields whenever the theme is not BlackTheme.
        /// </summary>
        private const string DUALPath_Blue = "/ScreenManager;component/Resources/signal_dual.png";
        private const string DVIPath_Blue = "/ScreenManager;component/Resources/signal_dvi.png";
        private const string KVMPath_Blue = "/ScreenManager;component/Resources/signal_kvm.png";
        private const string HDMIPath_Blue = "/ScreenManager;component/Resources/signal_hdmi.png";
        private const string NETPath_Blue = "/ScreenManager;component/Resources/signal_ip.png";
        private const string UNKNOWNPath_Blue = "/ScreenManager;component/Resources/signal_un.png";
        private const string NET5Path_Blue = "/ScreenManager;component/Resources/signal_ip5.png";
        private const string SDIPath_Blue = "/ScreenManager;component/Resources/signal_sdi.png";
        private const string VGAPath_Blue = "/ScreenManager;component/Resources/signal_vga.png";
        private const string DPPath_Blue = "/ScreenManager;component/Resources/signal_dp.png";
        private const string CVBSPath_Blue = "/ScreenManager;component/Resources/signal_cvbs.png";
        private const string SPFPath_Blue = "/ScreenManager;component/Resources/signal_spf.png";
        private const string HDBTPath_Blue = "/ScreenManager;component/Resources/signal_hdbt.png";
        private const string YPBPRPath_Blue = "/ScreenManager;component/Resources/signal_ypbpr.png";

        /// <summary>
        /// Blue-style images for an input whose IsValid is false.
        /// </summary>
        private const string DUALPathUn_Blue = "/ScreenManager;component/Resources/signal_dual_un.png";
        private const string DVIPathUn_Blue = "/ScreenManager;component/Resources/signal_dvi_un.png";
        private const string KVMPathUn_Blue = "/ScreenManager;component/Resources/signal_kvm_un.png";
        private const string HDMIPathUn_Blue = "/ScreenManager;component/Resources/signal_hdmi_un.png";
        private const string NETPathUn_Blue = "/ScreenManager;component/Resources/signal_ip_un.png";
        private const string NET5PathUn_Blue = "/ScreenManager;component/Resources/signal_ip5_un.png";
        private const string UNKNOWNPathUn_Blue = "/ScreenManager;component/Resources/signal_un_un.png";
        private const string SDIPathUn_Blue = "/ScreenManager;component/Resources/signal_sdi_un.png";
        private const string VGAPathUn_Blue = "/ScreenManager;component/Resources/signal_vga_un.png";
        private const string DPPathUn_Blue = "/ScreenManager;component/Resources/signal_dp_un.png";
        private const string CVBSPathUn_Blue = "/ScreenManager;component/Resources/signal_cvbs_un.png";
        private const string SPFPathUn_Blue = "/ScreenManager;component/Resources/signal_spf_un.png";
        private const string HDBTPathUn_Blue = "/ScreenManager;component/Resources/signal_hdbt_un.png";
        private const string YPBPRPathUn_Blue = "/ScreenManager;component/Resources/signal_ypbpr_un.png";

        /// <summary>
        /// Black-theme images for a valid input, used only when ThemeManager.Current equals
        /// "BlackTheme" at construction.
        /// </summary>
        private const string DUALPath_B = "/ScreenManager;component/Resources/signal_dual_b.png";
        private const string DVIPath_B = "/ScreenManager;component/Resources/signal_dvi_b.png";
        private const string KVMPath_B = "/ScreenManager;component/Resources/signal_kvm_b.png";
        private const string HDMIPath_B = "/ScreenManager;component/Resources/signal_hdmi_b.png";
        private const string NETPath_B = "/ScreenManager;component/Resources/signal_ip_b.png";
        private const string UNKNOWNPath_B = "/ScreenManager;component/Resources/signal_un_b.png";
        private const string NET5Path_B = "/ScreenManager;component/Resources/signal_ip5_b.png";
        private const string SDIPath_B = "/ScreenManager;component/Resources/signal_sdi_b.png";
        private const string VGAPath_B = "/ScreenManager;component/Resources/signal_vga_b.png";
        private const string DPPath_B = "/ScreenManager;component/Resources/signal_dp_b.png";
        private const string CVBSPath_B = "/ScreenManager;component/Resources/signal_cvbs_b.png";
        private const string SPFPath_B = "/ScreenManager;component/Resources/signal_spf_b.png";
        private const string HDBTPath_B = "/ScreenManager;component/Resources/signal_hdbt_b.png";
        private const string YPBPRPath_B = "/ScreenManager;component/Resources/signal_ypbpr_b.png";

        /// <summary>
        /// Black-theme images for an input whose IsValid is false.
        /// </summary>
        private const string DUALPathUn_B = "/ScreenManager;component/Resources/signal_dual_un_b.png";
        private const string DVIPathUn_B = "/ScreenManager;component/Resources/signal_dvi_un_b.png";
        private const string KVMPathUn_B = "/ScreenManager;component/Resources/signal_kvm_un_b.png";
        private const string HDMIPathUn_B = "/ScreenManager;component/Resources/signal_hdmi_un_b.png";
        private const string NETPathUn_B = "/ScreenManager;component/Resources/signal_ip_un_b.png";
        private const string NET5PathUn_B = "/ScreenManager;component/Resources/signal_ip5_un_b.png";
        private const string UNKNOWNPathUn_B = "/ScreenManager;component/Resources/signal_un_un_b.png";
        private const string SDIPathUn_B = "/ScreenManager;component/Resources/signal_sdi_un_b.png";
        private const string VGAPathUn_B = "/ScreenManager;component/Resources/signal_vga_un_b.png";
        private const string DPPathUn_B = "/ScreenManager;component/Resources/signal_dp_un_b.png";
        private const string CVBSPathUn_B = "/ScreenManager;component/Resources/signal_cvbs_un_b.png";
        private const string SPFPathUn_B = "/ScreenManager;component/Resources/signal_spf_un_b.png";
        private const string HDBTPathUn_B = "/ScreenManager;component/Resources/signal_hdbt_un_b.png";
        private const string YPBPRPathUn_B = "/ScreenManager;component/Resources/signal_ypbpr_un_b.png";
        /// <summary>
        /// These are instance fields rather than constants so the constructor can point them at one
        /// theme's set, and ChangeIcon reads only these. Their initializers equal the blue
        /// constants, and both constructor branches overwrite every one of them.
        /// </summary>
        private string DUALPath = "/ScreenManager;component/Resources/signal_dual.png";
        private string DVIPath = "/ScreenManager;component/Resources/signal_dvi.png";
        private string KVMPath = "/ScreenManager;component/Resources/signal_kvm.png";
        private string HDMIPath = "/ScreenManager;component/Resources/signal_hdmi.png";
        private string NETPath = "/ScreenManager;component/Resources/signal_ip.png";
        private string UNKNOWNPath = "/ScreenManager;component/Resources/signal_un.png";
        private string NET5Path = "/ScreenManager;component/Resources/signal_ip5.png";
        private string SDIPath = "/ScreenManager;component/Resources/signal_sdi.png";
        private string VGAPath = "/ScreenManager;component/Resources/signal_vga.png";
        private string DPPath = "/ScreenManager;component/Resources/signal_dp.png";
        private string CVBSPath = "/ScreenManager;component/Resources/signal_cvbs.png";
        private string SPFPath = "/ScreenManager;component/Resources/signal_spf.png";
        private string HDBTPath = "/ScreenManager;component/Resources/signal_hdbt.png";
        private string YPBPRPath = "/ScreenManager;component/Resources/signal_ypbpr.png";

        /// <summary>
        /// Unavailable-image counterparts, which ChangeIcon chooses when IsValid is false.
        /// </summary>
        private string DUALPathUn = "/ScreenManager;component/Resources/signal_dual_un.png";
        private string DVIPathUn = "/ScreenManager;component/Resources/signal_dvi_un.png";
        private string KVMPathUn = "/ScreenManager;component/Resources/signal_kvm_un.png";
        private string HDMIPathUn = "/ScreenManager;component/Resources/signal_hdmi_un.png";
        private string NETPathUn = "/ScreenManager;component/Resources/signal_ip_un.png";
        private string NET5PathUn = "/ScreenManager;component/Resources/signal_ip5_un.png";
        private string UNKNOWNPathUn = "/ScreenManager;component/Resources/signal_un_un.png";
        private string SDIPathUn = "/ScreenManager;component/Resources/signal_sdi_un.png";
        private string VGAPathUn = "/ScreenManager;component/Resources/signal_vga_un.png";
        private string DPPathUn = "/ScreenManager;component/Resources/signal_dp_un.png";
        private string CVBSPathUn = "/ScreenManager;component/Resources/signal_cvbs_un.png";
        private string SPFPathUn = "/ScreenManager;component/Resources/signal_spf_un.png";
        private string HDBTPathUn = "/ScreenManager;component/Resources/signal_hdbt_un.png";
        private string YPBPRPathUn = "/ScreenManager;component/Resources/signal_ypbpr_un.png";

        /// <summary>
        /// FilePath and SelectedPath have no theme variants, so the folder and selection images are
        /// the same in both themes.
        /// </summary>
        private const string SelectedPath = "/ScreenManager;component/Resources/selected.png";

        /// <summary>
        /// Runs before any property setter can be called on the item, so the theme set is in place
        /// before Type or IsValid reaches ChangeIcon; field initializers such as icon have already
        /// run by this point.
        /// </summary>
        public SignalListItem()
        {
            // An exact, case-sensitive string comparison; any other value, including null, falls
            // to the blue set.
            if (ThemeManager.Current == "BlackTheme")
            {
                DUALPath = DUALPath_B;
                DVIPath = DVIPath_B;
                KVMPath = KVMPath_B;
                HDMIPath = HDMIPath_B;
                NETPath = NETPath_B;
                UNKNOWNPath = UNKNOWNPath_B;
                NET5Path = NET5Path_B;
                SDIPath = SDIPath_B;
                VGAPath = VGAPath_B;
                DPPath = DPPath_B;
                CVBSPath = CVBSPath_B;
                SPFPath = SPFPath_B;
                HDBTPath = HDBTPath_B;
                YPBPRPath = YPBPRPath_B;

                DUALPathUn = DUALPathUn_B;
                DVIPathUn = DVIPathUn_B;
                KVMPathUn = KVMPathUn_B;
                HDMIPathUn = HDMIPathUn_B;
                NETPathUn = NETPathUn_B;
                NET5PathUn = NET5PathUn_B;
                UNKNOWNPathUn = UNKNOWNPathUn_B;
                SDIPathUn = SDIPathUn_B;
                VGAPathUn = VGAPathUn_B;
                DPPathUn = DPPathUn_B;
                CVBSPathUn = CVBSPathUn_B;
                SPFPathUn = SPFPathUn_B;
                HDBTPathUn = HDBTPathUn_B;
                YPBPRPathUn = YPBPRPathUn_B;
            }
            else
            {
                DUALPath = DUALPath_Blue;
                DVIPath = DVIPath_Blue;
                KVMPath = KVMPath_Blue;
                HDMIPath = HDMIPath_Blue;
                NETPath = NETPath_Blue;
                UNKNOWNPath = UNKNOWNPath_Blue;
                NET5Path = NET5Path_Blue;
                SDIPath = SDIPath_Blue;
                VGAPath = VGAPath_Blue;
                DPPath = DPPath_Blue;
                CVBSPath = CVBSPath_Blue;
                SPFPath = SPFPath_Blue;
                HDBTPath = HDBTPath_Blue;
                YPBPRPath = YPBPRPath_Blue;

                DUALPathUn = DUALPathUn_Blue;
                DVIPathUn = DVIPathUn_Blue;
                KVMPathUn = KVMPathUn_Blue;
                HDMIPathUn = HDMIPathUn_Blue;
                NETPathUn = NETPathUn_Blue;
                NET5PathUn = NET5PathUn_Blue;
                UNKNOWNPathUn = UNKNOWNPathUn_Blue;
                SDIPathUn = SDIPathUn_Blue;
                VGAPathUn = VGAPathUn_Blue;
                DPPathUn = DPPathUn_Blue;
                CVBSPathUn = CVBSPathUn_Blue;
                SPFPathUn = SPFPathUn_Blue;
                HDBTPathUn = HDBTPathUn_Blue;
                YPBPRPathUn = YPBPRPathUn_Blue;
            }
        }

        private int id = 0;
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Defaults to -1 rather than 0, as PortID does; this class does not read either value
        /// itself.
        /// </summary>
        private int parentID = -1;
        public int ParentID
        {
            get { return parentID; }
            set
            {
                parentID = value;
                OnPropertyChanged("ParentID");
            }
        }

        private int portID = -1;
        public int PortID
        {
            get { return portID; }
            set
            {
                portID = value;
                OnPropertyChanged("PortID");
            }
        }

        private string groupName = string.Empty;
        public string GroupName
        {
            get { return groupName; }
            set
            {
                groupName = value;
                OnPropertyChanged("GroupName");
            }
        }

        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The setter works in a fixed order: it stores the value, notifies, recomputes Icon, and
        /// then cascades to the children, so the icon of each child updates within the same
        /// assignment.
        /// </summary>
        private bool isValid = false;
        public bool IsValid
        {
            get { return isValid; }
            set
            {
                isValid = value;
                OnPropertyChanged("IsValid");
                ChangeIcon();

                // A sub-channel does not pass validity further down. An item that is not a
                // sub-channel overwrites IsValid on each child, and each child repeats this check,
                // so the value spreads until it reaches sub-channels or leaves. Items added to
                // Children later keep their own IsValid until the parent's IsValid is assigned
                // again. The loop needs Children to be non-null.
                if (!IsSubChannel)
                {
                    foreach (SignalListItem subItemInChildren in Children)
                    {
                        subItemInChildren.IsValid = isValid;
                    }
                }
            }
        }

        /// <summary>
        /// Starts as UnKnown without running the setter, so Icon keeps its blue unknown-image
        /// initializer until Type or IsValid is assigned.
        /// </summary>
        private AthenaII_SubType type = AthenaII_SubType.UnKnown;
        public AthenaII_SubType Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
                ChangeIcon();
            }
        }

        /// <summary>
        /// The initializer is the blue constant even under the black theme; the first Type or
        /// IsValid assignment replaces it with the image from the theme's set.
        /// </summary>
        private string icon = UNKNOWNPath_Blue;
        public string Icon
        {
            get { return icon; }
            private set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Independent of the icons; setting it changes neither Icon nor SelectedIcon.
        /// </summary>
        private bool isSignalSelected = false;
        public bool IsSignalSelected
        {
            get { return isSignalSelected; }
            set
            {
                isSignalSelected = value;
                OnPropertyChanged("IsSignalSelected");
            }
        }

        /// <summary>
        /// Read only by the IsValid setter, where it stops the cascade; changing it does not touch
        /// validity or the icon itself.
        /// </summary>
        private bool isSubChannel = false;
        public bool IsSubChannel
        {
            get { return isSubChannel; }
            set
            {
                isSubChannel = value;
                OnPropertyChanged("IsSubChannel");
            }
        }

        /// <summary>
        /// Fixed selection marker whose setter is private.
        /// </summary>
        private string selectedIcon = SelectedPath;
        public string SelectedIcon
        {
            get { return selectedIcon; }
            private set
            {
                selectedIcon = value;
                OnPropertyChanged("SelectedIcon");
            }
        }

        private int cardItemHeight = 100;
        public int CardItemHeight
        {
            get { return cardItemHeight; }
            set
            {
                cardItemHeight = value;
                OnPropertyChanged("CardItemHeight");
                // Integer arithmetic keeps the card at 16:9. A height of 100 gives 1600 / 9 = 177
                // after truncation, so the starting width of 178 holds only until the height is
                // first set. The product is computed as an int, so heights above int.MaxValue / 16
                // overflow.
                CardItemWidth = cardItemHeight * 16 / 9;
            }
        }

        /// <summary>
        /// It also has a public setter; assigning the width directly does not change the height,
        /// and the next height assignment overwrites it.
        /// </summary>
        private int cardItemWidth = 178;
        public int CardItemWidth
        {
            get { return cardItemWidth; }
            set
            {
                cardItemWidth = value;
                OnPropertyChanged("CardItemWidth");
            }
        }

        private string inputName = string.Empty;
        public string InputName
        {
            get { return inputName; }
            set
            {
                inputName = value;
                OnPropertyChanged("InputName");
            }
        }

        /// <summary>
        /// Starts at 1000; this class stores and notifies the value but never uses it itself.
        /// </summary>
        int minChildId = 1000;
        public int MinChildID
        {
            get { return minChildId; }
            set
            {
                minChildId = value;
                OnPropertyChanged("MinChildID");
            }
        }

        /// <summary>
        /// Starts null. Only replacing the bitmap raises ImageData; drawing into the same bitmap
        /// does not pass through this setter.
        /// </summary>
        private WriteableBitmap imageData = null;
        public WriteableBitmap ImageData
        {
            get { return imageData; }
            set
            {
                imageData = value;
                OnPropertyChanged("ImageData");
            }
        }

        /// <summary>
        /// Adding or removing items notifies through the collection itself; replacing the whole
        /// collection raises Children, and the children it brings keep their own IsValid.
        /// </summary>
        private ObservableCollection<SignalListItem> children = new ObservableCollection<SignalListItem>();
        public ObservableCollection<SignalListItem> Children
        {
            get { return children; }
            set
            {
                children = value;
                OnPropertyChanged("Children");
            }
        }

        /// <summary>
        /// Picks Icon from the theme-resolved fields according to Type, taking the valid or the
        /// unavailable image of the pair from IsValid. Several subtypes share one image pair, LAYER
        /// ignores IsValid, and any subtype that is not listed, UnKnown included, uses the unknown
        /// pair.
        /// </summary>
        private void ChangeIcon()
        {
            switch (type)
            {
                case AthenaII_SubType.VGA:
                    if (IsValid)
                    {
                        Icon = VGAPath;
                    }
                    else
                    {
                        Icon = VGAPathUn;
                    }
                    break;
                case AthenaII_SubType.HDMI:
                // DVI2HDMI shares the HDMI image pair.
                case AthenaII_SubType.DVI2HDMI:
                    if (IsValid)
                    {
                        Icon = HDMIPath;
                    }
                    else
                    {
                        Icon = HDMIPathUn;
                    }
                    break;
                // MIX uses the DUAL image pair.
                case AthenaII_SubType.MIX:
                    if (IsValid)
                    {
                        Icon = DUALPath;
                    }
                    else
                    {
                        Icon = DUALPathUn;
                    }
                    break;
                case AthenaII_SubType.DVI:
                    if (IsValid)
                    {
                        Icon = DVIPath;
                    }
                    else
                    {
                        Icon = DVIPathUn;
                    }
                    break;
                case AthenaII_SubType.KVM:
                    if (IsValid)
                    {
                        Icon = KVMPath;
                    }
                    else
                    {
                        Icon = KVMPathUn;
                    }
                    break;
                case AthenaII_SubType.NET:
                // NET2LIVE shares the NET images, while Net_5_Series has its own pair below.
                case AthenaII_SubType.NET2LIVE:
                    if (IsValid)
                    {
                        Icon = NETPath;
                    }
                    else
                    {
                        Icon = NETPathUn;
                    }
                    break;
                case AthenaII_SubType.Net_5_Series:
                    if (IsValid)
                    {
                        Icon = NET5Path;
                    }
                    else
                    {
                        Icon = NET5PathUn;
                    }
                    break;
                case AthenaII_SubType.SD_SDI:
                // Both SDI subtypes share one image pair.
                case AthenaII_SubType.HD_SDI:
                    if (IsValid)
                    {
                        Icon = SDIPath;
                    }
                    else
                    {
                        Icon = SDIPathUn;
                    }
                    break;
                case AthenaII_SubType.CVBS:
                // SV shares the CVBS image pair.
                case AthenaII_SubType.SV:
                    if (IsValid)
                    {
                        Icon = CVBSPath;
                    }
                    else
                    {
                        Icon = CVBSPathUn;
                    }
                    break;
                case AthenaII_SubType.DP:
                    if (IsValid)
                    {
                        Icon = DPPath;
                    }
                    else
                    {
                        Icon = DPPathUn;
                    }
                    break;
                case AthenaII_SubType.IPS:
                case AthenaII_SubType.IPS2:
                // IPS, IPS2 and IPM all share the SPF image pair.
                case AthenaII_SubType.IPM:
                    if (IsValid)
                    {
                        Icon = SPFPath;
                    }
                    else
                    {
                        Icon = SPFPathUn;
                    }
                    break;
                case AthenaII_SubType.HDBASE_T:
                // Both base-T subtypes share the HDBT image pair.
                case AthenaII_SubType.IHD_BASE_T:
                    if (IsValid)
                    {
                        Icon = HDBTPath;
                    }
                    else
                    {
                        Icon = HDBTPathUn;
                    }
                    break;
                case AthenaII_SubType.YPBPR:
                    if (IsValid)
                    {
                        Icon = YPBPRPath;
                    }
                    else
                    {
                        Icon = YPBPRPathUn;
                    }
                    break;
                // A layer always shows the folder image, whatever IsValid is, and that image is
                // the same in both themes.
                case AthenaII_SubType.LAYER:
                    Icon = FilePath;
                    break;
                // Covers UnKnown and every subtype not named above, choosing between the unknown
                // pair's images by IsValid.
                default:
                    if (IsValid)
                    {
                        Icon = UNKNOWNPath;
                    }
                    else
                    {
                        Icon = UNKNOWNPathUn;
                    }
                    break;
            }
        }
    }
}
