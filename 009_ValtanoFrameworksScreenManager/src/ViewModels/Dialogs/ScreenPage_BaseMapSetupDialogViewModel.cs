/*
 * Runs a dialog that sets up one screen's background image by chaining asynchronous service
 * queries and copying their results into bindable properties. Init starts the chain: screen detail
 * info, then the image list, then the screen's current image setup, with each completion handler
 * issuing the next query. Choosing a list item loads its preview from the shared
 * AthenaIIData.BasemapInfoList cache and requests the image bytes when the cache has none. Every
 * access to that dictionary here holds BasemapInfoListLocker, and every UI change made by a
 * service callback is posted to the application dispatcher. Handlers are subscribed in the
 * constructor and stay subscribed until Clear is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using Utilitys = EvdeVex.Core.Utilitys;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    /// <summary>
    /// Keeps two image choices apart: SelectedBasemapItem and PreImage follow whatever the user
    /// picks in the list, while ServerBasemapID and ImageData follow the image the server reports
    /// as configured for the screen.
    /// </summary>
    public class ScreenPage_BaseMapSetupDialogViewModel : BindableBase
    {
        /// <summary>
        /// Shared by all instances; in this class only the image-source completion handler writes
        /// to it, when decoding cached bytes throws.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// 标题
        /// </summary>
        private string titleTxt = string.Empty;
        /// <summary>
        /// 加载控件可视
        /// </summary>
        private Visibility loadingVisibled = Visibility.Collapsed;

        /// <summary>
        /// 屏幕ID
        /// </summary>
        public int ScreenID = -1;

        /// <summary>
        /// 水平数量
        /// </summary>
        private int horizontalNumber = 2;

        /// <summary>
        /// 水平分辨率
        /// </summary>
        private int horizontalPixel = 800;

        /// <summary>
        /// 垂直分辨率
        /// </summary>
        private int verticalPixel = 600;

        /// <summary>
        /// 垂直数量
        /// </summary>
        private int verticalNumber = 2;

        /// <summary>
        /// 是否启用
        /// </summary>
        private bool isEnabled;

        /// <summary>
        /// 左上角的行位置
        /// </summary>
        private int startRow;

        /// <summary>
        /// 左上角的列位置
        /// </summary>
        private int startColumn;

        /// <summary>
        /// 宽度
        /// </summary>
        private int width;

        /// <summary>
        /// 高度
        /// </summary>
        private int height;

        /// <summary>
        /// 背屏图的宽度
        /// </summary>
        private int imageWidth;

        /// <summary>
        /// 背屏图的高度
        /// </summary>
        private int imageHeight;

        /// <summary>
        /// 背屏图列表
        /// </summary>
        private ObservableCollection<BasemapItem> basemapList = new ObservableCollection<BasemapItem>();

        /// <summary>
        /// 选择的背屏图
        /// </summary>
        private BasemapItem selectedBasemapItem;

        /// <summary>
        /// 服务器端的背屏图ID
        /// </summary>
        private int serverBasemapID = -1;

        /// <summary>
        /// 服务器端的背屏图
        /// </summary>
        private BitmapImage imageData;

        /// <summary>
        /// 预览图
        /// </summary>
        private BitmapImage preImage;

        /// <summary>
        /// Null until Init is called; every handler checks for null before calling into the view,
        /// so callbacks that arrive before Init only update properties.
        /// </summary>
        private ScreenPage_BaseMapSetupDialog ViewDialog = null;

        /// <summary>
        /// 预览图的尺寸字符串
        /// </summary>
        private string preWH = string.Empty;

        /// <summary>
        /// 构造方法
        /// </summary>
        public ScreenPage_BaseMapSetupDialogViewModel()
        {
            // These subscriptions keep this instance reachable from the service events and keep
            // its handlers running until Clear removes them, so Clear has to be called when the
            // dialog is closed.
            AthenaIIService.OnQueryBasemapScreenInfoComplete += new Utilitys.QueryComplete(AthenaIIService_OnQueryBasemapScreenInfoComplete);
            AthenaIIService.OnQueryBasemapListComplete += new Utilitys.QueryComplete(AthenaIIService_OnQueryBasemapListComplete);
            AthenaIIService.OnQueryScreenBasemapComplete += new Utilitys.QueryComplete(AthenaIIService_OnQueryScreenBasemapComplete);
            AthenaIIService.OnQueryBasemapSourceComplete += new Utilitys.QueryComplete(AthenaIIService_OnQueryBasemapSourceComplete);
            AthenaIIService.OnSetupScreenBasemapComplate += new Utilitys.QueryComplete(AthenaIIService_OnSetupScreenBasemapComplate);
            AthenaIIService.OnDeleteBasemapSourceComplate += new Utilitys.QueryComplete(AthenaIIService_OnDeleteBasemapSourceComplate);
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string TitleTxt
        {
            get { return titleTxt; }
            // Like the other setters here, it raises the change notification on every assignment,
            // even when the new value equals the old one.
            set { titleTxt = value; this.OnPropertyChanged("TitleTxt"); }
        }

        /// <summary>
        /// 加载控件可视
        /// </summary>
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set { loadingVisibled = value; this.OnPropertyChanged("LoadingVisibled"); }
        }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; this.OnPropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// 水平数量
        /// </summary>
        public int HorizontalNumber
        {
            // The counts default to 2 and the resolutions to 800x600 until the screen info query
            // succeeds and overwrites them.
            get { return horizontalNumber; }
            set { horizontalNumber = value; OnPropertyChanged("HorizontalNumber"); }
        }

        /// <summary>
        /// 水平分辨率
        /// </summary>
        public int HorizontalPixel
        {
            get { return horizontalPixel; }
            set { horizontalPixel = value; OnPropertyChanged("HorizontalPixel"); }
        }

        /// <summary>
        /// 垂直分辨率
        /// </summary>
        public int VerticalPixel
        {
            get { return verticalPixel; }
            set { verticalPixel = value; OnPropertyChanged("VerticalPixel"); }
        }

        /// <summary>
        /// 垂直数量
        /// </summary>
        public int VerticalNumber
        {
            get { return verticalNumber; }
            set { verticalNumber = value; OnPropertyChanged("VerticalNumber"); }
        }

        /// <summary>
        /// 左上角的行位置
        /// </summary>
        public int StartRow
        {
            // The placement values start at zero, are filled from the server's screen setup, and
            // are sent back unchanged by SetupScreenImage.
            get { return startRow; }
            set { startRow = value; OnPropertyChanged("StartRow"); }
        }

        /// <summary>
        /// 左上角的列位置
        /// </summary>
        public int StartColumn
        {
            get { return startColumn; }
            set { startColumn = value; OnPropertyChanged("StartColumn"); }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; OnPropertyChanged("Width"); }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; OnPropertyChanged("Height"); }
        }

        /// <summary>
        /// 背屏图宽
        /// </summary>
        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; OnPropertyChanged("ImageWidth"); }
        }

        /// <summary>
        /// 背屏图高
        /// </summary>
        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; OnPropertyChanged("ImageHeight"); }
        }

        /// <summary>
        /// 背屏图列表
        /// </summary>
        public ObservableCollection<BasemapItem> BasemapList
        {
            get { return basemapList; }
            set { basemapList = value; OnPropertyChanged("BasemapList"); }
        }

        /// <summary>
        /// 选择的背屏图
        /// </summary>
        public BasemapItem SelectedBasemapItem
        {
            get { return selectedBasemapItem; }
            // Every assignment reloads the preview, so any code that sets the selection may start
            // a source query and show the busy indicator; ServerBasemapID must already hold the
            // screen's image ID if ImageData should follow the selection.
            set { selectedBasemapItem = value; OnPropertyChanged("SelectedBasemapItem"); UpdatePreviewImage(); }
        }

        /// <summary>
        /// 服务器端的背屏图ID
        /// </summary>
        public int ServerBasemapID
        {
            // Stays -1 until the screen's configured image is found in the list or a setup
            // completes.
            get { return serverBasemapID; }
            set { serverBasemapID = value; this.OnPropertyChanged("ServerBasemapID"); }
        }

        /// <summary>
        /// 服务器端的背屏图
        /// </summary>
        public BitmapImage ImageData
        {
            // Changes only when the selected item matches ServerBasemapID or after a setup
            // succeeds, whereas PreImage changes on any selection.
            get { return imageData; }
            set { imageData = value; this.OnPropertyChanged("ImageData"); }
        }

        /// <summary>
        /// 预览图
        /// </summary>
        public BitmapImage PreImage
        {
            get { return preImage; }
            set 
            { 
                // PreWH is built from ImageWidth and ImageHeight as they are at this moment, so
                // callers set those first; for example, width 1920 and height 1080 give
                // "1920x1080", and a null image clears the string.
                preImage = value; OnPropertyChanged("PreImage");

                if (preImage != null)
                {
                    PreWH = string.Format("{0}x{1}", ImageWidth, ImageHeight);
                }
                else
                {
                    PreWH = string.Empty;
                }
            }
        }

        /// <summary>
        /// 预览图的尺寸字符串
        /// </summary>
        public string PreWH
        {
            get { return preWH; }
            set { preWH = value; this.OnPropertyChanged("PreWH"); }
        }

        /// <summary>
        /// 比例
        /// </summary>
        public double Proportion { get; set; }

        /// <summary>
        /// 卸载清理
        /// </summary>
        public void Clear()
        {
            // Removing with new delegate instances works because delegate equality compares the
            // target object and method, so the same handlers added in the constructor are
            // detached.
            AthenaIIService.OnQueryBasemapScreenInfoComplete -= new Utilitys.QueryComplete(AthenaIIService_OnQueryBasemapScreenInfoComplete);
            AthenaIIService.OnQueryBasemapListComplete -= new Utilitys.QueryComplete(AthenaIIService_OnQueryBasemapListComplete);
            AthenaIIService.OnQueryScreenBasemapComplete -= new Utilitys.QueryComplete(AthenaIIService_OnQueryScreenBasemapComplete);
            AthenaIIService.OnQueryBasemapSourceComplete -= new Utilitys.QueryComplete(AthenaIIService_OnQueryBasemapSourceComplete);
            AthenaIIService.OnSetupScreenBasemapComplate -= new Utilitys.QueryComplete(AthenaIIService_OnSetupScreenBasemapComplate);
            AthenaIIService.OnDeleteBasemapSourceComplate -= new Utilitys.QueryComplete(AthenaIIService_OnDeleteBasemapSourceComplate);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(ScreenPage_BaseMapSetupDialog view, int screenID)
        {
            // Stores the view that handlers use for messages, layout and closing, and shows the
            // busy indicator for the whole query chain.
            this.ViewDialog = view;
            LoadingVisibled = Visibility.Visible;
            this.ScreenID = screenID;
            // ScreenID is zero-based but shown one-based: screen 0 appears as 1 between the two
            // resource strings. FindResource throws if either key is missing.
            this.TitleTxt = string.Format("{0}{1} {2}", Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), this.ScreenID + 1, Application.Current.FindResource("ScreenManager_Dialog_BasemapConfig").ToString());
            // First step of the chain; the reply arrives in the screen-info completion handler,
            // which issues the list query.
            AthenaIIService.QueryScreenDetailInfo(this.ScreenID, QueryDeviceType.Screen_Basemap);
        }

        /// <summary>
        /// 更新背屏图列表
        /// </summary>
        public void UpdateImageList()
        {
            // Merges the cache into the list without clearing it: an existing ID gets its name
            // refreshed, an unknown ID is appended, and IDs that left the cache stay in the list.
            // Each appended item is selected in turn, so whichever new entry the dictionary
            // enumerates last stays selected. Each selection calls UpdatePreviewImage, which takes
            // the same lock again; Monitor is reentrant on one thread, so this does not deadlock.
            bool isLock = false;
            try
            {
                // Passing isLock by ref lets the finally block release the lock only if it was
                // actually taken.
                Monitor.Enter(AthenaIIData.BasemapInfoListLocker, ref isLock);
                Dictionary<int, BasemapInfo> temp = AthenaIIData.BasemapInfoList;
                if (temp != null)
                {
                    foreach (BasemapInfo info in temp.Values)
                    {
                        bool isHaved = false;
                        // Linear search, so the merge compares each cache entry against every list
                        // item.
                        foreach (BasemapItem item in BasemapList)
                        {
                            if (item.ID == info.ID)
                            {
                                isHaved = true;
                                item.Name = info.Name;
                                break;
                            }
                        }
                        if (!isHaved)
                        {
                            BasemapItem newItem = new BasemapItem();
                            newItem.ID = info.ID;
                            newItem.Name = info.Name;
                            this.BasemapList.Add(newItem);
                            // Assigning the selection here loads the preview for each new item
                            // while the lock is still held.
                            this.SelectedBasemapItem = newItem;
                        }
                    }
                }
            }
            finally
            {
                if (isLock) { Monitor.Exit(AthenaIIData.BasemapInfoListLocker); }
            }
        }

        /// <summary>
        /// 更新背屏图预览图片
        /// </summary>
        private void UpdatePreviewImage()
        {
            // With no selection, the preview is cleared, and through the PreImage setter PreWH
            // becomes empty.
            if (this.SelectedBasemapItem == null)
            {
                this.PreImage = null;
                return;
            }

            // The query is issued only after the lock is released, so the service call never runs
            // while the shared dictionary is locked.
            bool isQuery = false;
            bool isLock = false;
            try
            {
                Monitor.Enter(AthenaIIData.BasemapInfoListLocker, ref isLock);
                // An ID missing from the cache changes nothing, so PreImage keeps the previous
                // image.
                if (AthenaIIData.BasemapInfoList.ContainsKey(this.SelectedBasemapItem.ID))
                {
                    BasemapInfo info = AthenaIIData.BasemapInfoList[this.SelectedBasemapItem.ID];
                    if (info.ImageSource != null)
                    {
                        // The size is set before PreImage so that the PreImage setter formats
                        // PreWH with this image's dimensions.
                        this.ImageWidth = info.Width;
                        this.ImageHeight = info.Height;
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        // The cached byte array is decoded through a MemoryStream wrapped around
                        // it.
                        image.StreamSource = new MemoryStream(info.ImageSource);
                        image.EndInit();
                        this.PreImage = image;
                        // The configured image follows the preview only when the user's selection
                        // is the screen's current server image.
                        if (this.SelectedBasemapItem.ID == this.ServerBasemapID)
                        {
                            this.ImageData = image;
                        }
                    }
                    else
                    {
                        // Bytes are not cached yet; the source completion handler loads the
                        // preview and hides this indicator.
                        LoadingVisibled = Visibility.Visible;
                        isQuery = true;
                    }
                }
            }
            finally
            {
                if (isLock) { Monitor.Exit(AthenaIIData.BasemapInfoListLocker); }
            }
            if (isQuery)
            {
                AthenaIIService.QueryBasemapSourceInfo(this.SelectedBasemapItem.ID);
            }
        }

        /// <summary>
        /// Returns true when the image is listed but its bytes are not yet cached.
        /// </summary>
        private bool IsBasemapSourcePending(int basemapID)
        {
            bool isLock = false;
            try
            {
                Monitor.Enter(AthenaIIData.BasemapInfoListLocker, ref isLock);
                // An ID that is not in the cache gives false, so the initial ServerBasemapID of -1
                // never counts as pending.
                return AthenaIIData.BasemapInfoList.ContainsKey(basemapID) && AthenaIIData.BasemapInfoList[basemapID].ImageSource == null;
            }
            finally
            {
                if (isLock) { Monitor.Exit(AthenaIIData.BasemapInfoListLocker); }
            }
        }

        /// <summary>
        /// 配置背屏图
        /// </summary>
        public void SetupScreenImage()
        {
            LoadingVisibled = Visibility.Visible;
            // -1 is sent when nothing is selected.
            int basemapID = -1;
            if (this.SelectedBasemapItem != null)
            {
                basemapID = this.selectedBasemapItem.ID;
            }
            // Column comes before row in this call, unlike the row-then-column order of the
            // properties.
            AthenaIIService.SetupScreenBasemapInfo(this.ScreenID, this.IsEnabled, this.StartColumn, this.StartRow, this.Width, this.Height, basemapID);
        }

        /// <summary>
        /// 删除背屏图
        /// </summary>
        public void DeleteBasemap()
        {
            // With nothing selected, no request is made and the busy indicator is left unchanged.
            if (this.SelectedBasemapItem != null)
            {
                LoadingVisibled = Visibility.Visible;
                AthenaIIService.DeleteBasemapSourceInfo(this.SelectedBasemapItem.ID);
            }
        }

        /// <summary>
        /// 查询背屏图背屏信息完成
        /// </summary>
        private void AthenaIIService_OnQueryBasemapScreenInfoComplete(bool isSuccess, int screenID, string errMsg)
        {
            // Completions for other screens are ignored, so several dialogs can share the service
            // events.
            if (screenID == this.ScreenID)
            {
                if (isSuccess)
                {
                    // The UI update is only queued; the list query below is issued at once from
                    // the callback without waiting for it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(this.ScreenID))
                        {
                            ScreenInfo info = AthenaIIData.ScreenIDScreenInfoMapping[this.ScreenID];
                            this.HorizontalNumber = info.HorizontalNumber;
                            this.HorizontalPixel = (int)info.HorizontalPixel;
                            this.VerticalNumber = info.VerticalNumber;
                            this.VerticalPixel = (int)info.VerticalPixel;

                            if (this.ViewDialog != null)
                            {
                                // The view recalculates its wall layout after the counts and
                                // resolutions are in place.
                                ViewDialog.InitScreenWallSize();
                            }
                        }
                    }));

                    // Second step of the chain; its completion requests the screen's current image
                    // setup.
                    AthenaIIService.QueryBasemapListInfo();
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;

                        if (this.ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// 查询背屏图源文件列表完成
        /// </summary>
        private void AthenaIIService_OnQueryBasemapListComplete(bool isSuccess, int senderID, string errMsg)
        {
            // This handler has no sender filter, so every open instance reacts. Unlike
            // UpdateImageList, it appends one item per cache entry without checking IDs that are
            // already listed.
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    bool isLock = false;
                    try
                    {
                        Monitor.Enter(AthenaIIData.BasemapInfoListLocker, ref isLock);
                        Dictionary<int, BasemapInfo> temp = AthenaIIData.BasemapInfoList;
                        if (temp != null)
                        {
                            foreach (BasemapInfo info in temp.Values)
                            {
                                BasemapItem newItem = new BasemapItem();
                                newItem.ID = info.ID;
                                newItem.Name = info.Name;
                                // It adds to the backing collection directly; the
                                // ObservableCollection raises its own change events, so bound
                                // lists still update without the property setter.
                                this.basemapList.Add(newItem);
                            }
                        }
                    }
                    finally
                    {
                        if (isLock) { Monitor.Exit(AthenaIIData.BasemapInfoListLocker); }
                    }
                }));

                // The list fill was queued before this request is made, and dispatcher items of
                // equal priority run in queue order, so the list is filled before the next
                // handler's queued code searches it.
                AthenaIIService.QueryScreenBasemapInfo(this.ScreenID);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;

                    if (this.ViewDialog != null)
                    {
                        ViewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }

        /// <summary>
        /// 查询屏幕的背屏图列表
        /// </summary>
        private void AthenaIIService_OnQueryScreenBasemapComplete(bool isSuccess, int senderID, string errMsg)
        {
            // Only the reply for this dialog's screen is applied.
            if (senderID == this.ScreenID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // A successful query with no entry for this screen gives the resource
                        // error message instead of the current setup.
                        if (AthenaIIData.ScreenIDScreenBasemapInfoMapping.ContainsKey(this.ScreenID))
                        {
                            ScreenBasemapInfo info = AthenaIIData.ScreenIDScreenBasemapInfoMapping[this.ScreenID];
                            this.IsEnabled = info.IsEnabled;
                            this.StartRow = info.StartRow;
                            this.StartColumn = info.StartColumn;
                            this.Width = info.Width;
                            this.Height = info.Height;
                            // If this screen's image is found in the list, selecting it triggers a
                            // preview load, and that load hides the busy indicator. If it is not
                            // found, or no source query is needed, the indicator is hidden here.
                            bool isHaveBasemap = false;
                            foreach (BasemapItem item in this.BasemapList)
                            {
                                if (item.ID == info.ID)
                                {
                                    isHaveBasemap = true;
                                    // ServerBasemapID is set before the selection so that the
                                    // preview load started by the selection finds a match and also
                                    // fills ImageData.
                                    this.ServerBasemapID = item.ID;
                                    this.SelectedBasemapItem = item;
                                    break;
                                }
                            }
                            if (!isHaveBasemap || !IsBasemapSourcePending(this.ServerBasemapID))
                            {
                                LoadingVisibled = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            // This work is posted as a separate dispatcher item, so it runs after
                            // the current one finishes.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                LoadingVisibled = Visibility.Collapsed;

                                if (this.ViewDialog != null)
                                {
                                    ViewDialog.ShowMessageDialog(Application.Current.FindResource("ScreenManager_Dialog_BasemapError").ToString());
                                }
                            }));
                        }
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;

                        if (this.ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// 查询背屏图源文件
        /// </summary>
        private void AthenaIIService_OnQueryBasemapSourceComplete(bool isSuccess, int senderID, string errMsg)
        {
            // It has no sender filter and reads whatever item is selected when the queued code
            // runs. If that item's bytes are still missing, no preview is built, but the indicator
            // is hidden anyway.
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.SelectedBasemapItem != null)
                    {
                        bool isLock = false;
                        try
                        {
                            Monitor.Enter(AthenaIIData.BasemapInfoListLocker, ref isLock);
                            if (AthenaIIData.BasemapInfoList.ContainsKey(this.SelectedBasemapItem.ID))
                            {
                                BasemapInfo info = AthenaIIData.BasemapInfoList[this.SelectedBasemapItem.ID];
                                if (info.ImageSource != null)
                                {
                                    // Decoding errors from bad bytes are logged rather than
                                    // thrown, so the code below still hides the indicator.
                                    try
                                    {
                                        this.ImageWidth = info.Width;
                                        this.ImageHeight = info.Height;
                                        BitmapImage image = new BitmapImage();
                                        image.BeginInit();
                                        image.StreamSource = new MemoryStream(info.ImageSource);
                                        image.EndInit();
                                        this.PreImage = image;
                                        if (this.SelectedBasemapItem.ID == this.ServerBasemapID)
                                        {
                                            this.ImageData = image;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.Error(ex.Message, ex);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (isLock) { Monitor.Exit(AthenaIIData.BasemapInfoListLocker); }
                        }
                    }

                    // On success the indicator is hidden whether or not a preview was built,
                    // including when nothing is selected.
                    LoadingVisibled = Visibility.Collapsed;
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;

                    if (this.ViewDialog != null)
                    {
                        ViewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }

        /// <summary>
        /// 配置背屏图完成
        /// </summary>
        private void AthenaIIService_OnSetupScreenBasemapComplate(bool isSuccess, int screenID, string errMsg)
        {
            // Only the reply for this dialog's screen is applied, the same as the screen-info
            // handler.
            if (screenID == this.ScreenID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (AthenaIIData.ScreenIDScreenBasemapInfoMapping.ContainsKey(this.ScreenID))
                        {
                            // After a setup, the configured ID is read back from the server
                            // mapping; ImageData is replaced only if that image's bytes are
                            // cached, otherwise the previous image stays.
                            this.ServerBasemapID = AthenaIIData.ScreenIDScreenBasemapInfoMapping[this.ScreenID].ID;
                            bool isLock = false;
                            try
                            {
                                Monitor.Enter(AthenaIIData.BasemapInfoListLocker, ref isLock);
                                if (AthenaIIData.BasemapInfoList.ContainsKey(this.ServerBasemapID))
                                {
                                    BasemapInfo info = AthenaIIData.BasemapInfoList[this.ServerBasemapID];
                                    if (info.ImageSource != null)
                                    {
                                        BitmapImage image = new BitmapImage();
                                        image.BeginInit();
                                        image.StreamSource = new MemoryStream(info.ImageSource);
                                        image.EndInit();
                                        this.ImageData = image;
                                    }
                                }
                            }
                            finally
                            {
                                if (isLock) { Monitor.Exit(AthenaIIData.BasemapInfoListLocker); }
                            }
                        }
                        LoadingVisibled = Visibility.Collapsed;
                        if (this.ViewDialog != null)
                        {
                            // On success the dialog closes through the view's cancel handler; on
                            // failure it stays open and shows the error.
                            ViewDialog.CancelBtn_Click(this, null);
                        }
                    }));                    
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;

                        if (this.ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// 删除背屏图源文件完成
        /// </summary>
        private void AthenaIIService_OnDeleteBasemapSourceComplate(bool isSuccess, int basemapID, string errMsg)
        {
            // There is no sender filter; the first list item whose ID matches is removed, while
            // the cache and SelectedBasemapItem are left as they are.
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    BasemapItem tempItem = null;
                    foreach (BasemapItem item in this.BasemapList)
                    {
                        if (item.ID == basemapID)
                        {
                            tempItem = item;
                            break;
                        }
                    }
                    if (tempItem != null)
                    {
                        this.BasemapList.Remove(tempItem);
                    }
                    // The indicator is hidden even if no list item had the deleted ID.
                    LoadingVisibled = Visibility.Collapsed;
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;

                    if (this.ViewDialog != null)
                    {
                        ViewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }
    }
}
