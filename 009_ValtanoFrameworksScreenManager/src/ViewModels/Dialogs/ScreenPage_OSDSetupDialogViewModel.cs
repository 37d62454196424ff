/*
 * Backs a WPF dialog that configures the on-screen display of one screen: the mouse and text
 * overlays, their colors, and which text template is shown. Init stores the screen and view and
 * sends a query through AthenaIIService. The reply event first fills every bound property from the
 * OSDInfo cached in AthenaIIData, and later replies only rebuild the template list. SetOSDInfo and
 * DeleteOSDTextInfo send changes back, and their completion events close the dialog, show an
 * error, or query again. Service events are attached in the constructor and detached by Clear, and
 * each handler moves its UI work onto the dispatcher.
 */
namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    #region << 命名空间引用 >> 

    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using EvdeVex.Core.Services;
    using EvdeVex.Common.MVVM;
    using EvdeVex.Core.Utilitys;
    using Valtano.Frameworks.ScreenManager.Models;
    using Valtano.Frameworks.ScreenManager.Views.Dialogs;
    using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Models;

    #endregion

    public class ScreenPage_OSDSetupDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region << 变量 >>

        /// <summary>
        /// Backing flags for the two overlay switches; their setters also drive ColorVisible and
        /// FontGridVisible, so assign through the properties rather than these fields.
        /// </summary>
        private bool isMouseEnabled;
        private bool isTextEnabled;

        private int rate;
        /// <summary>
        ///  当前屏ID
        /// </summary>
        public int ScreenID = -1;

        private string titleTxt = string.Empty;
        private System.Windows.Visibility loadingVisibled = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// ARGB hex strings that show until a query reply copies the device's colors in through
        /// InitViewModelInfo.
        /// </summary>
        private string foreColor = "#FFFF0000";
        private string backColor = "#FF00FF00";
        private string mouseColor = "#FF0000FF";

        /// <summary>
        /// Screen size used for the preview; InitViewModelInfo overwrites these only when the
        /// device reports a non-zero width and height.
        /// </summary>
        private int horizontalPixel = 1920;
        private int verticalPixel = 1080;
        private int textWidthPixel = 400;
        private int textHeightPixel = 100;
        private string textDesc = string.Empty;

        private ObservableCollection<OSDTextItem> osdTextList = new ObservableCollection<OSDTextItem>();
        private OSDTextItem selectedOSDTextItem;
        private int selectedOSDTextID;

        /// <summary>
        /// Last OSDInfo read from the cache for ScreenID; UpdateTextInfoList reads its template
        /// list, so that method needs this field to be non-null.
        /// </summary>
        private OSDInfo osdInfo;

        /// <summary>
        /// Selects the branch the query handler takes: false means a full reload through
        /// InitViewModelInfo, true means only the template list is rebuilt.
        /// </summary>
        bool IsInit = false;

        /// <summary>
        /// Null until Init runs; every handler checks it before showing messages or closing the
        /// dialog.
        /// </summary>
        private ScreenPage_OSDSetupDialog ViewDialog;
        private System.Windows.Visibility colorVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility fontGridVisible = System.Windows.Visibility.Collapsed;
        #endregion

        #region << 构造 >>

        /// <summary>
        /// The service events are static, so they hold a reference to this instance until Clear
        /// removes the handlers. Without Clear, a closed dialog's view model stays alive and still
        /// reacts to query, set and delete replies.
        /// </summary>
        public ScreenPage_OSDSetupDialogViewModel()
        {
            AthenaIIService.OnQueryOSDParamComplete += new QueryOSDParamComplete(AthenaIIService_OnQueryOSDParamComplete);
            AthenaIIService.OnSetOSDParamComplete += new SetOSDParamComplete(AthenaIIService_OnSetOSDParamComplete);
            AthenaIIService.OnDeleteOSDTextComplete += new DeleteOSDTextComplete(AthenaIIService_OnDeleteOSDTextComplete);
        }
      
        #endregion

        #region << 属性 >>

        public string TitleTxt
        {
            get
            {
                return this.titleTxt;
            }
            set
            {
                this.titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        /// <summary>
        /// 加载界面显示
        /// </summary>
        public System.Windows.Visibility LoadingVisibled
        {
            get
            {
                return this.loadingVisibled;
            }
            set
            {
                this.loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }

        /// <summary>
        /// 前景色
        /// </summary>
        public string ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                this.foreColor = value;
                OnPropertyChanged("ForeColor");
            }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public string BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
                OnPropertyChanged("BackColor");
            }
        }

        /// <summary>
        /// 鼠标颜色
        /// </summary>
        public string MouseColor
        {
            get
            {
                return this.mouseColor;
            }
            set
            {
                this.mouseColor = value;
                OnPropertyChanged("MouseColor");
            }
        }

        /// <summary>
        /// 是否开启鼠标
        /// </summary>
        public bool IsMouseEnabled
        {
            get
            {
                return this.isMouseEnabled;
            }
            set
            {
                this.isMouseEnabled = value;
                OnPropertyChanged("IsMouseEnabled");

                // ColorVisible stays visible while either overlay is on. Turning the mouse off
                // hides the color panel only when text is also off.
                if (this.isMouseEnabled)
                {
                    if (this.ColorVisible == Visibility.Collapsed)
                    {
                        this.ColorVisible = Visibility.Visible;
                    }
                }
                else if (!this.IsTextEnabled)
                {
                    this.ColorVisible = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 是否开启文字
        /// </summary>
        public bool IsTextEnabled
        {
            get
            {
                return this.isTextEnabled;
            }
            set
            {
                this.isTextEnabled = value;
                OnPropertyChanged("IsTextEnabled");
                // Turning text on shows the font grid, and FontGridVisible then moves the
                // selection to the last template. Turning text off hides the font grid, and it
                // hides the color panel only if the mouse overlay is also off.
                if (this.isTextEnabled)
                {
                    if (this.ColorVisible == Visibility.Collapsed)
                    {
                        this.ColorVisible = Visibility.Visible;
                    }
                    if (this.FontGridVisible == Visibility.Collapsed)
                    {
                        this.FontGridVisible = Visibility.Visible;
                    }
                }
                else
                {
                    if (!this.IsMouseEnabled)
                    {
                        this.ColorVisible = Visibility.Collapsed;
                    }
                    if (this.FontGridVisible == Visibility.Visible)
                    {
                        this.FontGridVisible = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// 刷新率
        /// </summary>
        public int Rate
        {
            get
            {
                return this.rate;
            }
            set
            {
                this.rate = value;
                OnPropertyChanged("Rate");
            }
        }

        /// <summary>
        /// 屏的宽度像素点数
        /// </summary>
        public int HorizontalPixel
        {
            get
            {
                return this.horizontalPixel;
            }
            set
            {
                this.horizontalPixel = value;
                OnPropertyChanged("HorizontalPixel");
            }
        }

        /// <summary>
        /// 屏的高度像素点数
        /// </summary>
        public int VerticalPixel
        {
            get
            {
                return this.verticalPixel;
            }
            set
            {
                this.verticalPixel = value;
                OnPropertyChanged("VerticalPixel");
            }
        }

        /// <summary>
        /// 文字宽度
        /// </summary>
        public int TextWidthPixel
        {
            get
            {
                return this.textWidthPixel;
            }
            set
            {
                this.textWidthPixel = value;
                OnPropertyChanged("TextWidthPixel");
            }
        }

        /// <summary>
        /// 文字高度
        /// </summary>
        public int TextHeightPixel
        {
            get
            {
                return this.textHeightPixel;
            }
            set
            {
                this.textHeightPixel = value;
                OnPropertyChanged("TextHeightPixel");
            }
        }

        /// <summary>
        /// 字模描述
        /// </summary>
        public string TextDesc
        {
            get
            {
                return this.textDesc;
            }
            set
            {
                this.textDesc = value;
                OnPropertyChanged("TextDesc");
            }
        }

        public double Proportion { get; set; }

        /// <summary>
        /// OSD文字信息集合
        /// </summary>
        public ObservableCollection<OSDTextItem> OSDTextList
        {
            get
            {
                return this.osdTextList;
            }
            set
            {
                this.osdTextList = value;
                OnPropertyChanged("OSDTextList");
            }
        }

        /// <summary>
        /// 选中的OSD文字信息
        /// </summary>
        public OSDTextItem SelectedOSDTextItem
        {
            get
            {
                return this.selectedOSDTextItem;
            }
            set
            {
                this.selectedOSDTextItem = value;
                OnPropertyChanged("SelectedOSDTextItem");

                // Copies the template's size and description into the editable fields. A null
                // selection leaves the previous width, height and description in place.
                if (this.selectedOSDTextItem != null)
                {
                    this.TextWidthPixel = this.selectedOSDTextItem.PixelWidth;
                    this.TextHeightPixel = this.selectedOSDTextItem.PixelHeight;
                    this.TextDesc = this.selectedOSDTextItem.ImageDescribe;
                }
            }
        }

        /// <summary>
        /// 选中的OSD文字ID
        /// </summary>
        public int SelectedOSDTextID
        {
            get
            {
                return this.selectedOSDTextID;
            }
            set
            {
                this.selectedOSDTextID = value;
                OnPropertyChanged("SelectedOSDTextID");
                // Treats the value as an index into OSDTextList, not as a template ID. For
                // example, with three items, 2 selects the last item, while 3 or -1 clears the
                // selection to null.
                if (this.selectedOSDTextID >= 0 && this.selectedOSDTextID < this.OSDTextList.Count)
                {
                    this.SelectedOSDTextItem = this.OSDTextList[this.selectedOSDTextID];
                }
                else
                {
                    this.SelectedOSDTextItem = null;
                }
            }
        }

        public System.Windows.Visibility ColorVisible
        {
            get
            {
                return colorVisible;
            }
            set
            {
                colorVisible = value;
                OnPropertyChanged("ColorVisible");
            }
        }

        public System.Windows.Visibility FontGridVisible
        {
            get
            {
                return fontGridVisible;
            }
            set
            {
                fontGridVisible = value;
                OnPropertyChanged("FontGridVisible");
                // Whenever the grid is made visible with a non-empty list, the selection moves to
                // the last entry. This happens even if an earlier selection existed. Hiding the
                // grid leaves the selection unchanged.
                if (fontGridVisible == Visibility.Visible)
                {
                    if (OSDTextList.Count > 0)
                    {
                        this.SelectedOSDTextID = OSDTextList.Count - 1;
                        SelectedOSDTextItem = OSDTextList[SelectedOSDTextID];
                    }
                }
            }
        }

        #endregion

        #region << 公共方法 >>

        public void Clear()
        {
            // Unsubscribing with new delegate instances works because delegates compare equal when
            // their target and method match. This call must run once for each constructed
            // instance.
            AthenaIIService.OnQueryOSDParamComplete -= new QueryOSDParamComplete(AthenaIIService_OnQueryOSDParamComplete);
            AthenaIIService.OnSetOSDParamComplete -= new SetOSDParamComplete(AthenaIIService_OnSetOSDParamComplete);
            AthenaIIService.OnDeleteOSDTextComplete -= new DeleteOSDTextComplete(AthenaIIService_OnDeleteOSDTextComplete);
        }

        public void Init(ScreenPage_OSDSetupDialog view, int screenID)
        {
            // The loading overlay stays visible until a query reply or a failure message collapses
            // it.
            LoadingVisibled = Visibility.Visible;
            ScreenID = screenID;
            ViewDialog = view;
            // The screen number is shown one-based, so screenID 0 appears as 1 between the two
            // localized resource strings.
            TitleTxt = string.Format("{0}{1} {2}", Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), ScreenID + 1, Application.Current.FindResource("ScreenManager_Dialog_OSDConfig").ToString());
            // Passes -1 as the selected template ID. The first reply goes through
            // InitViewModelInfo, which picks the device's stored SelectedTextID instead of this
            // value.
            AthenaIIService.QueryOSDParamInfo(ScreenID,-1);
        }

        /// <summary>
        /// Re-queries the same screen and asks for the given template ID to be selected. When
        /// IsInit is already true, the reply rebuilds the list and selects that ID, or selects the
        /// last entry if the ID is absent.
        /// </summary>
        public void UpdateOSDParamInfo(int selectedOSDID)
        {
            LoadingVisibled = Visibility.Visible;
            AthenaIIService.QueryOSDParamInfo(ScreenID, selectedOSDID);
        }

        #endregion

        /// <summary>
        /// This runs on successful queries until osdInfo is found; later queries refresh just the
        /// template list. It reads the cached device data for this screen, so osdInfo keeps its
        /// previous value when the cache has no entry.
        /// </summary>
        private void InitViewModelInfo()
        {
            // A missing cache entry does not reset osdInfo, so a value read earlier survives.
            if (AthenaIIData.ScreenIDOSDInfoList.ContainsKey(ScreenID))
            {
                osdInfo = AthenaIIData.ScreenIDOSDInfoList[ScreenID];
            }
            if (osdInfo != null)
            {
                // Mouse is applied before text so that both setters leave ColorVisible visible
                // when either flag is on. Setting IsTextEnabled to true also selects the last
                // entry of the old list; UpdateTextInfoList below then replaces that selection.
                this.IsMouseEnabled = osdInfo.MouseEnabled;
                this.IsTextEnabled = osdInfo.TextEnabled;
                this.ForeColor = osdInfo.TextColor.ColorString;
                this.BackColor = osdInfo.BackColor.ColorString;
                this.MouseColor = osdInfo.MouseColor.ColorString;
                // A zero width or height is treated as "not reported", and the existing values
                // (1920x1080 at first) are kept.
                if (osdInfo.Width != 0 && osdInfo.Height != 0)
                {
                    this.HorizontalPixel = osdInfo.Width;
                    this.VerticalPixel = osdInfo.Height;
                }
            }
            if (osdInfo != null)
            {
                UpdateTextInfoList(osdInfo.SelectedTextID);
            }
            if (ViewDialog != null)
            {
                // Runs after the colors, size and template list are set, so the preview is drawn
                // from the new values.
                ViewDialog.UpdateWall();
            }
            // Once IsInit is set, later query completions go through UpdateTextInfoList instead of
            // a full reload. It is set only when osdInfo was found, so a reply that left it null
            // is followed by a full reload on the next reply.
            IsInit = osdInfo != null;
            LoadingVisibled = Visibility.Collapsed;
        }

        public void DeleteOSDTextInfo()
        {
            // A delete needs both a screen set by Init and a selected template. The result arrives
            // later through OnDeleteOSDTextComplete.
            if (ScreenID >= 0 && SelectedOSDTextItem != null)
            {
                AthenaIIService.DeleteOSDText(ScreenID, SelectedOSDTextItem.ID);
            }
            else
            {
                if (ViewDialog != null)
                {
                    ViewDialog.ShowMessageDialog(Application.Current.FindResource("ScreenManager_Dialog_DeleteOSDError").ToString());
                }
            }
        }

        /// <summary>
        /// Rebuilds the bindable template list from osdInfo.OSDTextList and selects the entry whose
        /// ID equals selectedID. For IDs [3,5,7], selectedID 5 selects index 1. An ID of -1, or one
        /// not in the list, selects index 2 (the last). An empty list gives index -1, which clears
        /// the selection.
        /// </summary>
        public void UpdateTextInfoList(int selectedID)
        {
            this.OSDTextList.Clear();
            // Cleared first so that an empty or unmatched list leaves no stale description. When a
            // match is found, the SelectedOSDTextItem setter later reapplies the item's own
            // description and size.
            TextDesc = string.Empty;
            foreach (OSDTextInfo osdTextInfo in osdInfo.OSDTextList)
            {
                if (osdTextInfo.ID == selectedID && !string.IsNullOrEmpty(osdTextInfo.ImageDesc))
                {
                    TextDesc = osdTextInfo.ImageDesc;
                    TextWidthPixel = osdTextInfo.PixelWidth;
                    TextHeightPixel = osdTextInfo.PixelHeight;
                }
                OSDTextItem osdText = new OSDTextItem();
                osdText.ID = osdTextInfo.ID;
                osdText.Name = osdTextInfo.Name;
                osdText.StartRow = osdTextInfo.StartRow;
                osdText.StartCol = osdTextInfo.StartCol;
                osdText.ImageDescribe = osdTextInfo.ImageDesc;
                osdText.PixelWidth = osdTextInfo.PixelWidth;
                osdText.PixelHeight = osdTextInfo.PixelHeight;
                osdText.Direction = osdTextInfo.Direction;
                // The device value 6 is stored as DirectionType 0 with Direction 0. Any other
                // value keeps Direction and uses DirectionType 1. SetOSDInfo reverses this,
                // turning DirectionType 0 back into 6.
                if (osdText.Direction == 6)
                {
                    osdText.Direction = 0;
                    osdText.DirectionType = 0;
                }
                else
                {
                    osdText.DirectionType = 1;
                }
                // Maps the device step 2^n to the index n: 1→0, 2→1, 4→2, 8→3, 16→4. Any other
                // value, including 3, leaves Step unassigned on the new item.
                switch (osdTextInfo.Step)
                {
                    case 1:
                        osdText.Step = 0;
                        break;
                    case 2:
                        osdText.Step = 1;
                        break;
                    case 4:
                        osdText.Step = 2;
                        break;
                    case 8:
                        osdText.Step = 3;
                        break;
                    case 16:
                        osdText.Step = 4;
                        break;
                    case 3:
                        break;
                    default:
                        break;
                }
                this.OSDTextList.Add(osdText);
            }

            // Starts as the last index, so a negative selectedID or one not found keeps the last
            // entry selected.
            int osdTextIndex = this.OSDTextList.Count - 1;
            if (selectedID >= 0)
            {
                for (int i = 0; i < this.OSDTextList.Count; i++)
                {
                    if (this.OSDTextList[i].ID == selectedID)
                    {
                        osdTextIndex = i;
                        break;
                    }
                }
            }
            // Assigning the index goes through the SelectedOSDTextID setter. That setter resolves
            // the item and copies its width, height and description into the text fields.
            this.SelectedOSDTextID = osdTextIndex;
        }

        /// <summary>
        /// Builds a fresh OSDInfo from the dialog's current state and sends it. Success closes the
        /// dialog through the set-complete handler; failure shows the error message.
        /// </summary>
        public void SetOSDInfo()
        {
            OSDInfo info = new OSDInfo();
            info.ScreenID = ScreenID;
            info.MouseEnabled = IsMouseEnabled;
            info.TextEnabled = IsTextEnabled;
            // The overall Enabled flag is true when either overlay is on. For example, mouse on
            // with text off gives Enabled true, TextEnabled false, and no template.
            if (IsMouseEnabled || IsTextEnabled)
            {
                info.Enabled = true;
            }
            else
            {
                info.Enabled = false;
            }
            info.TextEnabled = IsTextEnabled;
            // At most one template is sent: the selected one, and only while text is enabled.
            if (IsTextEnabled && SelectedOSDTextItem != null)
            {
                info.SelectedTextID = SelectedOSDTextItem.ID;
                OSDTextInfo textInfo = new OSDTextInfo();
                textInfo.ID = SelectedOSDTextItem.ID;
                textInfo.Name = SelectedOSDTextItem.Name;
                textInfo.StartRow = SelectedOSDTextItem.StartRow;
                textInfo.StartCol = SelectedOSDTextItem.StartCol;

                // DirectionType 0 is sent as Direction 6 with Step unassigned. Otherwise Direction
                // is copied and the step index n becomes 2^n, so index 3 is sent as 8. This is the
                // reverse of the mapping in UpdateTextInfoList.
                if (SelectedOSDTextItem.DirectionType == 0)
                {
                    textInfo.Direction = 6;
                }
                else
                {
                    textInfo.Direction = SelectedOSDTextItem.Direction;
                    switch (SelectedOSDTextItem.Step)
                    {
                        case 0:
                            textInfo.Step = 1;
                            break;
                        case 1:
                            textInfo.Step = 2;
                            break;
                        case 2:
                            textInfo.Step = 4;
                            break;
                        case 3:
                            textInfo.Step = 8;
                            break;
                        case 4:
                            textInfo.Step = 16;
                            break;
                        default:
                            break;
                    }
                }
                info.OSDTextList.Add(textInfo);
            }
            AthenaIIService.SetOSDParamInfo(info);
        }

        #region << 事件处理 >>

        /// <summary>
        /// The service may raise this event on any thread. Both branches post their work through
        /// the dispatcher because they change bound properties and the ObservableCollection.
        /// </summary>
        private void AthenaIIService_OnQueryOSDParamComplete(bool isSuccess, int screenID, int selectedID, string errMsg)
        {
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The first successful reply with a cached OSDInfo loads everything. Later
                    // replies keep the current switches and colors and only refresh the templates,
                    // honoring the selectedID returned in the reply.
                    if (!IsInit)
                    {
                        InitViewModelInfo();
                    }
                    else
                    {
                        UpdateTextInfoList(selectedID);
                        LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The loading overlay is collapsed only when a view is attached, because it is
                    // reset inside this check.
                    if (ViewDialog != null)
                    {
                        ViewDialog.ShowMessageDialog(errMsg);
                        LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }
        /// <summary>
        /// This handler does not compare the reply's ScreenID. On success it closes the dialog and
        /// does not re-query.
        /// </summary>
        private void AthenaIIService_OnSetOSDParamComplete(bool isSuccess, OSDInfo osdInfo, string errMsg)
        {
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (ViewDialog != null)
                    {
                        ViewDialog.SuccessCloseDialog();
                    }
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (ViewDialog != null)
                    {
                        ViewDialog.ShowMessageDialog(errMsg);
                        LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }

        private void AthenaIIService_OnDeleteOSDTextComplete(bool isSuccess, int screenID, int osdTextID, string errMsg)
        {
            // Replies for other screens are ignored, so several open dialogs do not react to each
            // other's deletes.
            if (screenID == ScreenID)
            {
                if (isSuccess)
                {
                    // The query is sent straight from the event thread. Its reply rebuilds the
                    // list through UpdateTextInfoList with the deleted ID. If that ID is no longer
                    // in the list, the last template becomes selected.
                    AthenaIIService.QueryOSDParamInfo(ScreenID, osdTextID);
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }));
                }
            }
        }
        #endregion
    }
}
