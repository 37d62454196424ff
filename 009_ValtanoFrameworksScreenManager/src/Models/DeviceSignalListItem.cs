/*
 * Holds display state for up to two signal entries in a device signal list: the unsuffixed members
 * describe the first slot and the members ending in 2 describe the second, each with its own ID,
 * name, subtype, validity flag, selection flag and icon path. The constructor reads the current
 * theme once and fills the per-instance path fields from either the _B or the _Blue constant set.
 * Setting Type or IsValid stores the value, notifies, and then calls ChangeIcon, which maps
 * subtype and validity to one of those paths and assigns Icon. Type2 and IsValid2 drive
 * ChangeIcon2 and Icon2 the same way, and the names and selection flags never affect the icons.
 */
using System;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.Theme.Themes;

namespace Valtano.Frameworks.ScreenManager.Models
{
    public class DeviceSignalListItem : BindableBase
    {
        /// <summary>
        /// Folder icon used when the subtype is 65534, in either slot. It has no theme variant and
        /// no invalid variant, so the constructor never swaps it.
        /// </summary>
        private const string FilePath = "/ScreenManager;component/Resources/signal_folder.png";
        /// <summary>
        /// Default-theme icons for a subtype with a valid signal. The constructor copies these into
        /// the path fields whenever the theme is anything other than BlackTheme.
        /// </summary>
        private const string DUALPath_Blue = "/ScreenManager;component/Resources/signal_dual.png";
        private const string DVIPath_Blue = "/ScreenManager;component/Resources/signal_dvi.png";
        private const string KVMPath_Blue = "/ScreenManager;component/Resources/signal_kvm.png";
        private const string HDMIPath_Blue = "/ScreenManager;component/Resources/signal_hdmi.png";
        private const string NETPath_Blue = "/ScreenManager;component/Resources/signal_ip.png";
        private const string UNKNOWNPath_Blue = "/ScreenManager;component/Resources/signal_un.png";
        private const string NET5Path_Blue = "/ScreenManager;component/Resources/signal_ip5.png";

        /// <summary>
        /// The second group of default-theme valid icons, covering the SDI, VGA, DP, CVBS, SPFPath,
        /// HDBT and YPBPR families that ChangeIcon selects.
        /// </summary>
        private const string SDIPath_Blue = "/ScreenManager;component/Resources/signal_sdi.png";
        private const string VGAPath_Blue = "/ScreenManager;component/Resources/signal_vga.png";
        private const string DPPath_Blue = "/ScreenManager;component/Resources/signal_dp.png";
        private const string CVBSPath_Blue = "/ScreenManager;component/Resources/signal_cvbs.png";
        private const string SPFPath_Blue = "/ScreenManager;component/Resources/signal_spf.png";
        private const string HDBTPath_Blue = "/ScreenManager;component/Resources/signal_hdbt.png";
        private const string YPBPRPath_Blue = "/ScreenManager;component/Resources/signal_ypbpr.png";

        /// <summary>
        /// Default-theme icons chosen when the matching IsValid flag is false; each one is the
        /// valid file name with _un added before the extension, for example signal_hdmi.png becomes
        /// signal_hdmi_un.png.
        /// </summary>
        private const string DUALPathUn_Blue = "/ScreenManager;component/Resources/signal_dual_un.png";
        private const string DVIPathUn_Blue = "/ScreenManager;component/Resources/signal_dvi_un.png";
        private const string KVMPathUn_Blue = "/ScreenManager;component/Resources/signal_kvm_un.png";
        private const string HDMIPathUn_Blue = "/ScreenManager;component/Resources/signal_hdmi_un.png";
        private const string NETPathUn_Blue = "/ScreenManager;component/Resources/signal_ip_un.png";
        private const string NET5PathUn_Blue = "/ScreenManager;component/Resources/signal_ip5_un.png";
        private const string UNKNOWNPathUn_Blue = "/ScreenManager;component/Resources/signal_un_un.png";

        /// <summary>
        /// Default-theme invalid icons for the SDI to YPBPR group, paired one to one with
        /// SDIPath_Blue through YPBPRPath_Blue.
        /// </summary>
        private const string SDIPathUn_Blue = "/ScreenManager;component/Resources/signal_sdi_un.png";
        private const string VGAPathUn_Blue = "/ScreenManager;component/Resources/signal_vga_un.png";
        private const string DPPathUn_Blue = "/ScreenManager;component/Resources/signal_dp_un.png";
        private const string CVBSPathUn_Blue = "/ScreenManager;component/Resources/signal_cvbs_un.png";
        private const string SPFPathUn_Blue = "/ScreenManager;component/Resources/signal_spf_un.png";
        private const string HDBTPathUn_Blue = "/ScreenManager;component/Resources/signal_hdbt_un.png";
        private const string YPBPRPathUn_Blue = "/ScreenManager;component/Resources/signal_ypbpr_un.png";

        /// <summary>
        /// BlackTheme variants of the valid icons; each file name gains a _b suffix, for example
        /// signal_kvm.png becomes signal_kvm_b.png.
        /// </summary>
        private const string DUALPath_B = "/ScreenManager;component/Resources/signal_dual_b.png";
        private const string DVIPath_B = "/ScreenManager;component/Resources/signal_dvi_b.png";
        private const string KVMPath_B = "/ScreenManager;component/Resources/signal_kvm_b.png";
        private const string HDMIPath_B = "/ScreenManager;component/Resources/signal_hdmi_b.png";
        private const string NETPath_B = "/ScreenManager;component/Resources/signal_ip_b.png";
        private const string UNKNOWNPath_B = "/ScreenManager;component/Resources/signal_un_b.png";
        private const string NET5Path_B = "/ScreenManager;component/Resources/signal_ip5_b.png";

        /// <summary>
        /// BlackTheme valid icons for the SDI to YPBPR group.
        /// </summary>
        private const string SDIPath_B = "/ScreenManager;component/Resources/signal_sdi_b.png";
        private const string VGAPath_B = "/ScreenManager;component/Resources/signal_vga_b.png";
        private const string DPPath_B = "/ScreenManager;component/Resources/signal_dp_b.png";
        private const string CVBSPath_B = "/ScreenManager;component/Resources/signal_cvbs_b.png";
        private const string SPFPath_B = "/ScreenManager;component/Resources/signal_spf_b.png";
        private const string HDBTPath_B = "/ScreenManager;component/Resources/signal_hdbt_b.png";
        private const string YPBPRPath_B = "/ScreenManager;component/Resources/signal_ypbpr_b.png";

        /// <summary>
        /// BlackTheme invalid icons carry both suffixes in the order _un then _b, for example
        /// signal_dvi_un_b.png; the unknown family therefore reads signal_un_un_b.png.
        /// </summary>
        private const string DUALPathUn_B = "/ScreenManager;component/Resources/signal_dual_un_b.png";
        private const string DVIPathUn_B = "/ScreenManager;component/Resources/signal_dvi_un_b.png";
        private const string KVMPathUn_B = "/ScreenManager;component/Resources/signal_kvm_un_b.png";
        private const string HDMIPathUn_B = "/ScreenManager;component/Resources/signal_hdmi_un_b.png";
        private const string NETPathUn_B = "/ScreenManager;component/Resources/signal_ip_un_b.png";
        private const string NET5PathUn_B = "/ScreenManager;component/Resources/signal_ip5_un_b.png";
        private const string UNKNOWNPathUn_B = "/ScreenManager;component/Resources/signal_un_un_b.png";

        /// <summary>
        /// BlackTheme invalid icons for the SDI to YPBPR group, the last of the four constant sets
        /// the constructor chooses between.
        /// </summary>
        private const string SDIPathUn_B = "/ScreenManager;component/Resources/signal_sdi_un_b.png";
        private const string VGAPathUn_B = "/ScreenManager;component/Resources/signal_vga_un_b.png";
        private const string DPPathUn_B = "/ScreenManager;component/Resources/signal_dp_un_b.png";
        private const string CVBSPathUn_B = "/ScreenManager;component/Resources/signal_cvbs_un_b.png";
        private const string SPFPathUn_B = "/ScreenManager;component/Resources/signal_spf_un_b.png";
        private const string HDBTPathUn_B = "/ScreenManager;component/Resources/signal_hdbt_un_b.png";
        private const string YPBPRPathUn_B = "/ScreenManager;component/Resources/signal_ypbpr_un_b.png";

        private const string SelectedPath = "/ScreenManager;component/Resources/selected.png";

        /// <summary>
        /// Backing fields for both slots; IDs start at 0 and every flag starts false, so a new item
        /// reports no valid signal and no selection in either slot.
        /// </summary>
        private int id = default(int);
        private int id2 = default(int);
        private bool isValid = default(bool);
        private bool isValid2 = default(bool);
        private bool isSignalSelected = default(bool);
        private bool isSignalSelected2 = default(bool);
        /// <summary>
        /// Per-instance icon paths that ChangeIcon and ChangeIcon2 both read. Their initializers
        /// match the _Blue constants, and the constructor overwrites all 28 of them in one branch,
        /// so both slots always share a single theme.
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
        /// Names start empty rather than null, so Name and Name2 return a string before any
        /// assignment.
        /// </summary>
        private string name = string.Empty;
        private string name2 = string.Empty;

        /// <summary>
        /// Both subtypes start as UnKnown; no icon is derived from them until Type or Type2 is
        /// assigned.
        /// </summary>
        private AthenaII_SubType type = AthenaII_SubType.UnKnown;
        private AthenaII_SubType type2 = AthenaII_SubType.UnKnown;

        /// <summary>
        /// Initial icons are the default-theme unknown path for a valid signal, set before the
        /// constructor runs. The constructor calls neither ChangeIcon nor ChangeIcon2, so under
        /// BlackTheme these keep the path without _b until Type or IsValid, or Type2 or IsValid2,
        /// is first set.
        /// </summary>
        private string icon = "/ScreenManager;component/Resources/signal_un.png";
        private string icon2 = "/ScreenManager;component/Resources/signal_un.png";
        /// <summary>
        /// Backing path for SelectedIcon; it is fixed and has no theme variant.
        /// </summary>
        private string selectedIcon = "/ScreenManager;component/Resources/selected.png";

        /// <summary>
        /// Chooses the icon set once, from ThemeManager.Current at construction time. An item built
        /// before a theme switch keeps the old theme's paths until it is rebuilt.
        /// </summary>
        public DeviceSignalListItem()
        {
            // Only an exact match with the string BlackTheme selects the _b set; any other value
            // falls through to the default set.
            if (ThemeManager.Current == "BlackTheme")
            {
                this.DUALPath = DUALPath_B;
                this.DVIPath = DVIPath_B;
                this.KVMPath = KVMPath_B;
                this.HDMIPath = HDMIPath_B;
                this.NETPath = NETPath_B;
                this.UNKNOWNPath = UNKNOWNPath_B;
                this.NET5Path = NET5Path_B;

                this.SDIPath = SDIPath_B;
                this.VGAPath = VGAPath_B;
                this.DPPath = DPPath_B;
                this.CVBSPath = CVBSPath_B;
                this.SPFPath = SPFPath_B;
                this.HDBTPath = HDBTPath_B;
                this.YPBPRPath = YPBPRPath_B;

                // Invalid-signal paths follow the same pattern, so a subtype's valid and invalid
                // icons always come from the same theme.
                this.DUALPathUn = DUALPathUn_B;
                this.DVIPathUn = DVIPathUn_B;
                this.KVMPathUn = KVMPathUn_B;
                this.HDMIPathUn = HDMIPathUn_B;
                this.NETPathUn = NETPathUn_B;
                this.NET5PathUn = NET5PathUn_B;
                this.UNKNOWNPathUn = UNKNOWNPathUn_B;

                this.SDIPathUn = SDIPathUn_B;
                this.VGAPathUn = VGAPathUn_B;
                this.DPPathUn = DPPathUn_B;
                this.CVBSPathUn = CVBSPathUn_B;
                this.SPFPathUn = SPFPathUn_B;
                this.HDBTPathUn = HDBTPathUn_B;
                this.YPBPRPathUn = YPBPRPathUn_B;
            }
            else
            {
                // Reassigns the same strings the field initializers already hold, so after this
                // branch the fields carry exactly their starting values.
                this.DUALPath = DUALPath_Blue;
                this.DVIPath = DVIPath_Blue;
                this.KVMPath = KVMPath_Blue;
                this.HDMIPath = HDMIPath_Blue;
                this.NETPath = NETPath_Blue;
                this.UNKNOWNPath = UNKNOWNPath_Blue;
                this.NET5Path = NET5Path_Blue;

                this.SDIPath = SDIPath_Blue;
                this.VGAPath = VGAPath_Blue;
                this.DPPath = DPPath_Blue;
                this.CVBSPath = CVBSPath_Blue;
                this.SPFPath = SPFPath_Blue;
                this.HDBTPath = HDBTPath_Blue;
                this.YPBPRPath = YPBPRPath_Blue;

                this.DUALPathUn = DUALPathUn_Blue;
                this.DVIPathUn = DVIPathUn_Blue;
                this.KVMPathUn = KVMPathUn_Blue;
                this.HDMIPathUn = HDMIPathUn_Blue;
                this.NETPathUn = NETPathUn_Blue;
                this.NET5PathUn = NET5PathUn_Blue;
                this.UNKNOWNPathUn = UNKNOWNPathUn_Blue;

                this.SDIPathUn = SDIPathUn_Blue;
                this.VGAPathUn = VGAPathUn_Blue;
                this.DPPathUn = DPPathUn_Blue;
                this.CVBSPathUn = CVBSPathUn_Blue;
                this.SPFPathUn = SPFPathUn_Blue;
                this.HDBTPathUn = HDBTPathUn_Blue;
                this.YPBPRPathUn = YPBPRPathUn_Blue;
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID2
        {
            get
            {
                return this.id2;
            }
            // ID2 belongs to the second slot; nothing here ties it to ID, so the two are set
            // independently.
            set
            {
                this.id2 = value;
                this.OnPropertyChanged("ID2");
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            // Name is display text only and plays no part in choosing an icon.
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name2
        {
            get
            {
                return this.name2;
            }
            set
            {
                this.name2 = value;
                this.OnPropertyChanged("Name2");
            }
        }

        /// <summary>
        /// 是否有有效信号
        /// </summary>
        public bool IsValid
        {
            get { return this.isValid; }
            // The field must be stored before ChangeIcon runs, because ChangeIcon reads IsValid.
            // Icon is then reassigned, so a notification for Icon follows the one for IsValid.
            set
            {
                this.isValid = value;
                this.OnPropertyChanged("IsValid");
                ChangeIcon();
            }
        }

        /// <summary>
        /// 是否有有效信号
        /// </summary>
        public bool IsValid2
        {
            get { return this.isValid2; }
            // Second-slot mirror: the change feeds ChangeIcon2 and Icon2 only and leaves Icon
            // untouched.
            set
            {
                this.isValid2 = value;
                this.OnPropertyChanged("IsValid2");
                ChangeIcon2();
            }
        }

        /// <summary>
        /// 信号类型
        /// </summary>
        public AthenaII_SubType Type
        {
            get { return this.type; }
            // Stores the subtype and recomputes Icon. Setting Type and then IsValid runs
            // ChangeIcon twice, and the last run decides the final Icon.
            set
            {
                this.type = value;
                this.OnPropertyChanged("Type");
                ChangeIcon();
            }
        }

        /// <summary>
        /// 信号类型
        /// </summary>
        public AthenaII_SubType Type2
        {
            get { return this.type2; }
            // Updating Type2 recomputes Icon2 from type2 and IsValid2, whatever the first slot
            // holds.
            set
            {
                this.type2 = value;
                this.OnPropertyChanged("Type2");
                ChangeIcon2();
            }
        }

        public string Icon
        {
            get { return this.icon; }
            // Icon is read-only from outside; only ChangeIcon assigns it, so callers change it by
            // setting Type or IsValid.
            private set
            {
                this.icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        public string Icon2
        {
            get { return this.icon2; }
            // Only ChangeIcon2 assigns Icon2.
            private set
            {
                this.icon2 = value;
                this.OnPropertyChanged("Icon2");
            }
        }

        /// <summary>
        /// 是否为当前选中的信号
        /// </summary>
        public bool IsSignalSelected
        {
            get { return this.isSignalSelected; }
            // Selection only stores the flag and notifies; it changes neither Icon nor
            // SelectedIcon.
            set
            {
                this.isSignalSelected = value;
                this.OnPropertyChanged("IsSignalSelected");
            }
        }

        /// <summary>
        /// 是否为当前选中的信号
        /// </summary>
        public bool IsSignalSelected2
        {
            get { return this.isSignalSelected2; }
            // Second-slot selection flag, independent of IsSignalSelected; nothing here clears one
            // when the other is set.
            set
            {
                this.isSignalSelected2 = value;
                this.OnPropertyChanged("IsSignalSelected2");
            }
        }

        /// <summary>
        /// 选中图标
        /// </summary>
        public String SelectedIcon
        {
            // Returns the fixed selected.png path from the field initializer, the same under every
            // theme.
            get { return this.selectedIcon; }
            private set
            {
                this.selectedIcon = value;
                this.OnPropertyChanged("SelectedIcon");
            }
        }

        /// <summary>
        /// 改变图标
        /// </summary>
        private void ChangeIcon()
        {
            // Maps type to an icon family, then IsValid picks the plain path or the _un path of
            // that family. Several subtypes share one family, and any subtype that isn't listed
            // falls to the unknown family.
            switch (type)
            {
                // SUBTYPE_HDMI_VGA uses the VGA icons, not the HDMI ones. Example: default theme
                // and IsValid true gives signal_vga.png, while IsValid false gives
                // signal_vga_un.png.
                case AthenaII_SubType.SUBTYPE_HDMI_VGA:
                    {
                        if (IsValid)
                        {
                            Icon = VGAPath;
                        }
                        else
                        {
                            Icon = VGAPathUn;
                        }
                        break;
                    }
                // HDMI and SUBTYPE_HDMI_VIEW2 share the HDMI icons.
                case AthenaII_SubType.HDMI:
                case AthenaII_SubType.SUBTYPE_HDMI_VIEW2:
                    {
                        if (IsValid)
                        {
                            Icon = HDMIPath;
                        }
                        else
                        {
                            Icon = HDMIPathUn;
                        }
                        break;
                    }
                // DUAL_LINK has its own dual icon pair.
                case AthenaII_SubType.DUAL_LINK:
                    {
                        if (IsValid)
                        {
                            Icon = DUALPath;
                        }
                        else
                        {
                            Icon = DUALPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.DVI:
                    {
                        if (IsValid)
                        {
                            Icon = DVIPath;
                        }
                        else
                        {
                            Icon = DVIPathUn;
                        }
                        break;
                    }
                // KVM maps only to the KVM icon pair.
                case AthenaII_SubType.KVM:
                    {
                        if (IsValid)
                        {
                            Icon = KVMPath;
                        }
                        else
                        {
                            Icon = KVMPathUn;
                        }
                        break;
                    }
                // SUBTYPE_NDRV and SUBTYPE_NDEC2 share the NET icons, while SUBTYPE_NDEC_NG below
                // gets the separate NET5 icons. Example: BlackTheme, SUBTYPE_NDEC2 and IsValid
                // false gives signal_ip_un_b.png.
                case AthenaII_SubType.SUBTYPE_NDRV:
                case AthenaII_SubType.SUBTYPE_NDEC2:
                    {
                        if (IsValid)
                        {
                            Icon = NETPath;
                        }
                        else
                        {
                            Icon = NETPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.SUBTYPE_NDEC_NG:
                    {
                        if (IsValid)
                        {
                            Icon = NET5Path;
                        }
                        else
                        {
                            Icon = NET5PathUn;
                        }
                        break;
                    }
                // SDI and SUBTYPE_END2END_SDI share the SDI icons.
                case AthenaII_SubType.SDI:
                case AthenaII_SubType.SUBTYPE_END2END_SDI:
                    {
                        if (IsValid)
                        {
                            Icon = SDIPath;
                        }
                        else
                        {
                            Icon = SDIPathUn;
                        }
                        break;
                    }
                // SUBTYPE_CVBS and SUBTYPE_CVBS_ONLY share the CVBS icons.
                case AthenaII_SubType.SUBTYPE_CVBS:
                case AthenaII_SubType.SUBTYPE_CVBS_ONLY:
                    {
                        if (IsValid)
                        {
                            Icon = CVBSPath;
                        }
                        else
                        {
                            Icon = CVBSPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.DP:
                    {
                        if (IsValid)
                        {
                            Icon = DPPath;
                        }
                        else
                        {
                            Icon = DPPathUn;
                        }
                        break;
                    }
                // Three subtypes, SUBTYPE_IDSP, SUBTYPE_SPECIAL and SUBTYPE_ODSP, all map to the
                // SPFPath icons.
                case AthenaII_SubType.SUBTYPE_IDSP:
                case AthenaII_SubType.SUBTYPE_SPECIAL:
                case AthenaII_SubType.SUBTYPE_ODSP:
                    {
                        if (IsValid)
                        {
                            Icon = SPFPath;
                        }
                        else
                        {
                            Icon = SPFPathUn;
                        }
                        break;
                    }
                // HDBASE_T and SUBTYPE_HDBT_BASIC share the HDBT icons.
                case AthenaII_SubType.HDBASE_T:
                case AthenaII_SubType.SUBTYPE_HDBT_BASIC:
                    {
                        if (IsValid)
                        {
                            Icon = HDBTPath;
                        }
                        else
                        {
                            Icon = HDBTPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.YPBPR:
                    {
                        if (IsValid)
                        {
                            Icon = YPBPRPath;
                        }
                        else
                        {
                            Icon = YPBPRPathUn;
                        }
                        break;
                    }
                // This value gives the folder icon and ignores IsValid, so toggling validity
                // leaves Icon unchanged.
                case (AthenaII_SubType)65534: // 主信出文件
                    {
                        this.Icon = FilePath;
                        break;
                    }
                // Any subtype not listed above lands here. Example: BlackTheme with IsValid false
                // gives signal_un_un_b.png.
                default:
                    {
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

        /// <summary>
        /// 改变图标
        /// </summary>
        private void ChangeIcon2()
        {
            // Same mapping as ChangeIcon, but driven by type2 and IsValid2 and writing Icon2. Both
            // methods read the same path fields, so a change to one mapping must be copied to the
            // other for the slots to agree.
            switch (type2)
            {
                // SUBTYPE_HDMI_VGA again picks the VGA pair, this time by IsValid2.
                case AthenaII_SubType.SUBTYPE_HDMI_VGA:
                    {
                        if (IsValid2)
                        {
                            Icon2 = VGAPath;
                        }
                        else
                        {
                            Icon2 = VGAPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.HDMI:
                case AthenaII_SubType.SUBTYPE_HDMI_VIEW2:
                    {
                        if (IsValid2)
                        {
                            Icon2 = HDMIPath;
                        }
                        else
                        {
                            Icon2 = HDMIPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.DUAL_LINK:
                    {
                        if (IsValid2)
                        {
                            Icon2 = DUALPath;
                        }
                        else
                        {
                            Icon2 = DUALPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.DVI:
                    {
                        if (IsValid2)
                        {
                            Icon2 = DVIPath;
                        }
                        else
                        {
                            Icon2 = DVIPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.KVM:
                    {
                        if (IsValid2)
                        {
                            Icon2 = KVMPath;
                        }
                        else
                        {
                            Icon2 = KVMPathUn;
                        }
                        break;
                    }
                // The two network subtypes share the NET pair here as well, and SUBTYPE_NDEC_NG
                // stays separate.
                case AthenaII_SubType.SUBTYPE_NDRV:
                case AthenaII_SubType.SUBTYPE_NDEC2:
                    {
                        if (IsValid2)
                        {
                            Icon2 = NETPath;
                        }
                        else
                        {
                            Icon2 = NETPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.SUBTYPE_NDEC_NG:
                    {
                        if (IsValid2)
                        {
                            Icon2 = NET5Path;
                        }
                        else
                        {
                            Icon2 = NET5PathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.SDI:
                case AthenaII_SubType.SUBTYPE_END2END_SDI:
                    {
                        if (IsValid2)
                        {
                            Icon2 = SDIPath;
                        }
                        else
                        {
                            Icon2 = SDIPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.SUBTYPE_CVBS:
                case AthenaII_SubType.SUBTYPE_CVBS_ONLY:
                    {
                        if (IsValid2)
                        {
                            Icon2 = CVBSPath;
                        }
                        else
                        {
                            Icon2 = CVBSPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.DP:
                    {
                        if (IsValid2)
                        {
                            Icon2 = DPPath;
                        }
                        else
                        {
                            Icon2 = DPPathUn;
                        }
                        break;
                    }
                // The same three subtypes map to the SPFPath pair for the second slot.
                case AthenaII_SubType.SUBTYPE_IDSP:
                case AthenaII_SubType.SUBTYPE_SPECIAL:
                case AthenaII_SubType.SUBTYPE_ODSP:
                    {
                        if (IsValid2)
                        {
                            Icon2 = SPFPath;
                        }
                        else
                        {
                            Icon2 = SPFPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.HDBASE_T:
                case AthenaII_SubType.SUBTYPE_HDBT_BASIC:
                    {
                        if (IsValid2)
                        {
                            Icon2 = HDBTPath;
                        }
                        else
                        {
                            Icon2 = HDBTPathUn;
                        }
                        break;
                    }
                case AthenaII_SubType.YPBPR:
                    {
                        if (IsValid2)
                        {
                            Icon2 = YPBPRPath;
                        }
                        else
                        {
                            Icon2 = YPBPRPathUn;
                        }
                        break;
                    }
                // As in ChangeIcon, this value gives the folder icon for the second slot whatever
                // IsValid2 is.
                case (AthenaII_SubType)65534: // 主信出文件
                    {
                        this.Icon2 = FilePath;
                        break;
                    }
                // Unlisted values of type2 fall here. Under the default theme with IsValid2 true,
                // Icon2 becomes signal_un.png, the same path it starts with.
                default:
                    {
                        if (IsValid2)
                        {
                            Icon2 = UNKNOWNPath;
                        }
                        else
                        {
                            Icon2 = UNKNOWNPathUn;
                        }
                        break;
                    }
            }
        }
    }
}
