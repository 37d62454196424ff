/*
 * Backs the dialog that creates or edits a text OSD image for one screen, with the work driven
 * through static AthenaIIService events. Init fills the fields, taking them from an existing
 * OSDTextItem when editing, then shows the loading overlay and asks for the screen's OSD colours.
 * When the colour query completes, InitViewModel copies the back and fore colours from
 * AthenaIIData and hides the overlay. The view then calls AddOSDText or EditOSDText with the
 * rendered pixels, and the matching completion handler either closes the dialog or shows the
 * error. The constructor subscribes to three service events, and Clear must be called to remove
 * them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Reflection;

using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

using EvdeVex.Common.Models;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    /// <summary>
    /// 添加OSD对话框视图模型类
    /// </summary>
    public class ScreenPage_OSDAddDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 背景颜色描述
        /// </summary>
        public string ImageDesc = string.Empty;

        /// <summary>
        /// 对话框标题
        /// </summary>
        private string titleTxt = string.Empty;
        /// <summary>
        /// 获取或设置对话框标题
        /// </summary>
        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        /// <summary>
        /// 字幕OSD名称
        /// </summary>
        private string name = "new";
        /// <summary>
        /// 获取或设置字幕OSD名称
        /// </summary>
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
        /// 显示内容前景色
        /// </summary>
        private string foreColor = string.Empty;
        /// <summary>
        /// 获取显示内容前景色文本
        /// </summary>
        public string ForeColor
        {
            get { return foreColor; }
            set
            {
                foreColor = value;
                OnPropertyChanged("ForeColor");
            }
        }

        /// <summary>
        /// 显示内容背景色
        /// </summary>
        private string backColor = string.Empty;
        /// <summary>
        /// 获取显示内容背景色文本
        /// </summary>
        public string BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                OnPropertyChanged("BackColor");
            }
        }

        /// <summary>
        /// 字体颜色文本
        /// </summary>
        private string fontColor = "Transparent";
        /// <summary>
        /// 获取字体颜色文本
        /// </summary>
        public string FontColor
        {
            get { return fontColor; }
            set
            {
                fontColor = value;
                OnPropertyChanged("FontColor");
            }
        }

        /// <summary>
        /// 高亮字体颜色文本
        /// </summary>
        private string hilightFontColor = "Transparent";
        /// <summary>
        /// 获取高亮字体颜色文本
        /// </summary>
        public string HilightFontColor
        {
            get { return hilightFontColor; }
            set
            {
                hilightFontColor = value;
                OnPropertyChanged("HilightFontColor");
            }
        }

        /// <summary>
        /// 边框背景颜色
        /// </summary>
        private string borderBackColor = "Transparent";
        /// <summary>
        /// 获取边框背景颜色
        /// </summary>
        public string BorderBackColor
        {
            get { return borderBackColor; }
            set
            {
                borderBackColor = value;
                OnPropertyChanged("BorderBackColor");
            }
        }

        /// <summary>
        /// 是否透明背景
        /// </summary>
        private bool isTransBack = false;
        /// <summary>
        /// 获取是否透明背景
        /// </summary>
        public bool IsTransBack
        {
            get { return isTransBack; }
            set
            {
                isTransBack = value;
                OnPropertyChanged("IsTransBack");
                // Turning transparency on sets the border to Transparent. Turning it off copies
                // the current BackColor, so the border only shows the screen's colour once
                // InitViewModel has loaded BackColor.
                if (this.isTransBack)
                {
                    BorderBackColor = "Transparent";
                }
                else
                {
                    BorderBackColor = BackColor;
                }
            }
        }

        /// <summary>
        /// 字体
        /// </summary>
        private FontFamily textFontFamily;
        /// <summary>
        /// 获取字体
        /// </summary>
        public FontFamily TextFontFamily
        {
            get { return textFontFamily; }
            set
            {
                textFontFamily = value;
                OnPropertyChanged("TextFontFamily");
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        private int textFontSize = 20;
        /// <summary>
        /// 获取字体大小
        /// </summary>
        public int TextFontSize
        {
            get { return textFontSize; }
            set
            {
                textFontSize = value;
                OnPropertyChanged("TextFontSize");
            }
        }

        /// <summary>
        /// 图片宽度
        /// </summary>
        private int imageWidth = 400;
        /// <summary>
        /// 获取图片宽度
        /// </summary>
        public int ImageWidth
        {
            get { return imageWidth; }
            set
            {
                imageWidth = value;
                OnPropertyChanged("ImageWidth");
            }
        }

        /// <summary>
        /// 图片高度
        /// </summary>
        private int imageHeight = 100;
        /// <summary>
        /// 获取图片高度
        /// </summary>
        public int ImageHeight
        {
            get { return imageHeight; }
            set
            {
                imageHeight = value;
                OnPropertyChanged("ImageHeight");
            }
        }

        /// <summary>
        /// 加载动画显示状态
        /// </summary>
        private Visibility loadingVisibled = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 获取或设置加载动画显示状态
        /// </summary>
        public System.Windows.Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }

        /// <summary>
        /// 对话框视图
        /// </summary>
        private ScreenPage_OSDAddDialog ViewDialog;

        /// <summary>
        /// OSD文本图像子项
        /// </summary>
        public OSDTextItem TextItem;

        /// <summary>
        /// 屏幕唯一标识
        /// </summary>
        private int ScreenID = -1;

        /// <summary>
        /// Initializes a new instance of the ScreenPage_OSDAddDialogViewModel class.
        /// </summary>
        public ScreenPage_OSDAddDialogViewModel()
        {
            // These are static events, so the service keeps this instance reachable and its
            // handlers running until Clear removes them.
            AthenaIIService.OnQueryOSDColorComplete += new QueryOSDColorComplete(AthenaIIService_OnQueryOSDColorComplete);
            AthenaIIService.OnUploadTextImageComplete += new UploadTextImageComplete(AthenaIIService_OnUploadTextImageComplete);
            AthenaIIService.OnEditOSDTextComplete += new EditOSDTextComplete(AthenaIIService_OnEditOSDTextComplete);
        }
        
        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            // Removal works with new delegate instances because delegates compare equal when
            // target and method match, and removing a handler that is absent does nothing.
            AthenaIIService.OnQueryOSDColorComplete -= new QueryOSDColorComplete(AthenaIIService_OnQueryOSDColorComplete);
            AthenaIIService.OnUploadTextImageComplete -= new UploadTextImageComplete(AthenaIIService_OnUploadTextImageComplete);
            AthenaIIService.OnEditOSDTextComplete -= new EditOSDTextComplete(AthenaIIService_OnEditOSDTextComplete);
        }

        /// <summary>
        /// 显示用户界面
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="screenID">屏幕唯一标识</param>
        public void Init(ScreenPage_OSDAddDialog view, int screenID, OSDTextItem textItem)
        {
            // The overlay stays visible until the colour query answers, through either
            // InitViewModel or the failure branch of AthenaIIService_OnQueryOSDColorComplete.
            LoadingVisibled = System.Windows.Visibility.Visible;

            this.ViewDialog = view as ScreenPage_OSDAddDialog;
            ScreenID = screenID;

            // A non-null textItem selects edit mode and is kept in TextItem, which EditOSDText and
            // its completion handler rely on. A null textItem selects add mode.
            if (textItem != null)
            {
                this.TextItem = textItem;
                // Screen numbers in the title are 1-based: ScreenID 2 gives the Screen resource,
                // then 3, a space and the edit-subtitle resource.
                TitleTxt = String.Format("{0}{1} {2}", System.Windows.Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), (int)ScreenID + 1, System.Windows.Application.Current.FindResource("ScreenManager_Dialog_EditSubtitle").ToString());
                this.Name = textItem.Name;
                this.ImageWidth = textItem.PixelWidth;
                this.ImageHeight = textItem.PixelHeight;

                // The font size is the first quoted value after "FontSize" in ImageDescribe, and
                // the text must contain that word and two later quotes or Substring throws.
                // Example: for <Text FontSize="24" ...>, index is 6, index1 is 9 (the opening
                // quote), the value starts at 16, and index2 is 2, so the substring is "24".
                int index = textItem.ImageDescribe.IndexOf("FontSize");
                int index1 = textItem.ImageDescribe.Substring(index).IndexOf("\"");
                int index2 = textItem.ImageDescribe.Substring(index + index1 + 1).IndexOf("\"");

                String fontsize = textItem.ImageDescribe.Substring(index + index1 + 1, index2);

                // An empty value such as FontSize="" keeps the default of 20, while a non-numeric
                // value makes int.Parse throw.
                if (!string.IsNullOrEmpty(fontsize))
                {
                    int num = int.Parse(fontsize);
                    this.TextFontSize = int.Parse(fontsize);
                }
            }
            else
            {
                TitleTxt = String.Format("{0}{1} {2}", System.Windows.Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), (int)ScreenID + 1, System.Windows.Application.Current.FindResource("ScreenManager_Dialog_NewSubtitle").ToString());   
            }
            // Sent in both modes; the reply arrives through
            // AthenaIIService_OnQueryOSDColorComplete.
            AthenaIIService.QueryOSDColorInfo(ScreenID);     
        }

        /// <summary>
        /// 初始化ViewModel信息
        /// </summary>
        private void InitViewModel()
        {
            // Reads the colours cached in AthenaIIData after the query. If the screen has no
            // entry, the colour fields keep their previous values, but the overlay is still
            // hidden.
            if (AthenaIIData.ScreenIDOSDInfoList.ContainsKey(ScreenID))
            {
                OSDInfo osdinfo = AthenaIIData.ScreenIDOSDInfoList[ScreenID];

                this.BackColor = osdinfo.BackColor.ColorString;
                this.ForeColor = osdinfo.TextColor.ColorString;
                // The border starts with the screen's back colour, which matches IsTransBack being
                // off.
                this.BorderBackColor = BackColor;
            }

            LoadingVisibled = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 添加osd文本
        /// </summary>
        /// <param name="pixels">图像像素</param>
        /// <param name="width">图像宽度</param>
        /// <param name="height">图像高度</param>
        /// <param name="describe">图像描述</param>
        public void AddOSDText(byte[] pixels, int width, int height, string describe)
        {
            // Builds a new OSD text record: ID -1 marks it as new, it is placed at row 100, column
            // 100 with step 2, and it carries the pixels and describe text from the view. The
            // assigned ID comes back through AthenaIIService_OnUploadTextImageComplete.
            OSDTextInfo textInfo = new OSDTextInfo();
            textInfo.ID = -1;
            textInfo.Name = Name;
            textInfo.StartRow = 100;
            textInfo.StartCol = 100;
            textInfo.Step = 2;
            textInfo.BitPixels = pixels;
            textInfo.PixelWidth = width;
            textInfo.PixelHeight = height;
            textInfo.ImageDesc = describe;
            AthenaIIService.AddOSDTextImage(ScreenID,textInfo);
        }

        /// <summary>
        /// 编辑OSD文本
        /// </summary>
        /// <param name="pixels">图像像素</param>
        /// <param name="width">图像宽度</param>
        /// <param name="height">图像高度</param>
        /// <param name="describe">图像描述</param>
        public void EditOSDText(byte[] pixels,int width, int height, string describe)
        {
            // Kept so the edit completion handler can copy the new description into TextItem.
            this.ImageDesc = describe;
            OSDTextInfo textInfo = new OSDTextInfo();
            // Requires edit mode. After Init with no item, TextItem is null and this line throws
            // NullReferenceException.
            textInfo.ID = TextItem.ID;
            textInfo.Name = Name;
            textInfo.BitPixels = pixels;
            textInfo.PixelWidth = width;
            textInfo.PixelHeight = height;
            textInfo.ImageDesc = describe;

            // Unlike AddOSDText, no start row, column or step is set, so those fields stay as
            // OSDTextInfo's constructor leaves them.
            AthenaIIService.EditOSDTextImage(ScreenID, textInfo);
        }

        /// <summary>
        /// 查询osd颜色参数成功事件
        /// </summary>
        /// <param name="isSuccess">成功状态</param>
        /// <param name="screenID">屏幕ID</param>        
        private void AthenaIIService_OnQueryOSDColorComplete(bool isSuccess, int screenID, string errMsg)
        {
            // Replies for other screens are ignored, because every listener shares the service's
            // events.
            if (screenID != ScreenID) return;
            // Queued onto the UI dispatcher so bound properties and the view are changed on the UI
            // thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new Action(
                    () =>
                    {
                        if (isSuccess)
                        {
                            InitViewModel();
                        }
                        else
                        {
                            // On failure the overlay is hidden and the error is shown, and the
                            // colour fields stay as they were.
                            LoadingVisibled = System.Windows.Visibility.Collapsed;
                            if (ViewDialog != null)
                            {
                                ViewDialog.ShowMessageDialog(errMsg);
                            }
                        }
                    }));
        }

        /// <summary>
        /// 保存osd返回
        /// </summary>
        /// <param name="isSuccess">成功状态</param>
        /// <param name="screenID">屏幕ID</param>
        /// <param name="textImageID">osd标识</param>
        /// <param name="errMsg">错误消息</param>
        private void AthenaIIService_OnUploadTextImageComplete(bool isSuccess, int screenID, int textImageID, string errMsg)
        {
            // Acts on every upload completion without comparing screenID.
            if (isSuccess)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            if (ViewDialog != null)
                            {
                                // The ID assigned by the service is stored on the view before
                                // SuccessCloseDialog runs.
                                ViewDialog.OSDID = textImageID;                               
                                ViewDialog.SuccessCloseDialog();                                
                            }
                        }));
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            if (ViewDialog != null)
                            {
                                ViewDialog.ShowMessageDialog(errMsg);                           
                            }
                        }));
            }
        }

        /// <summary>
        /// 修改osd返回
        /// </summary>
        /// <param name="isSuccess">成功状态</param>
        /// <param name="screenID">屏幕ID</param>
        /// <param name="textImageID">osd标识</param>
        /// <param name="errMsg">错误消息</param>
        private void AthenaIIService_OnEditOSDTextComplete(bool isSuccess, int screenID, int textImageID, string errMsg)
        {
            if (isSuccess)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            if (ViewDialog != null)
                            {
                                // The caller's TextItem is updated in place. Width and height come
                                // from the ImageWidth and ImageHeight properties, not the values
                                // passed to EditOSDText, and the description comes from ImageDesc
                                // saved by EditOSDText.
                                TextItem.Name = Name;
                                TextItem.PixelWidth = ImageWidth;
                                TextItem.PixelHeight = ImageHeight;
                                TextItem.ImageDescribe = ImageDesc;
                                ViewDialog.SuccessCloseDialog();
                            }
                        }));
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            // Shows the service's error and leaves the dialog open, so the user
                            // can retry.
                            if (ViewDialog != null)
                            {
                                ViewDialog.ShowMessageDialog(errMsg);
                            }
                        }));
            }
        }
    }
}
