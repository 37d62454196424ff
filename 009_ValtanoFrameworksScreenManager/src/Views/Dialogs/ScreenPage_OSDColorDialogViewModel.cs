/*
 * View model for a dialog that reads and writes one screen's OSD back, text and mouse colors
 * through the static AthenaIIService and its completion events. Init stores the view, shows the
 * loading indicator, builds the title and starts a query. The query-complete handler then copies
 * the colors from AthenaIIData.ScreenIDOSDInfoList. SetOSDColor converts the three color strings
 * to integers and sends them, and the set-complete handler closes the dialog or shows the error.
 * The constructor subscribes to both static events and Clear unsubscribes, so Clear is needed when
 * the dialog goes away, or the static events keep this instance alive and responding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    public class ScreenPage_OSDColorDialogViewModel : BindableBase
    {
        /// <summary>
        /// Stays -1 until Init sets it; both event handlers compare incoming screen ids against
        /// this value.
        /// </summary>
        private int screenID = -1;
        /// <summary>
        /// ScreenID
        /// </summary>
        public int ScreenID
        {
            get { return this.screenID; }
            set { this.screenID = value; OnPropertyChanged("ScreenID"); }
        }

        private string titleTxt = string.Empty;
        public string TitleTxt
        {
            get { return this.titleTxt; }
            set { this.titleTxt = value; OnPropertyChanged("TitleTxt"); }
        }

        private string backColor = string.Empty;
        public string BackColor
        {
            get { return this.backColor; }
            set { this.backColor = value; OnPropertyChanged("BackColor"); }
        }

        private string foreColor = string.Empty;
        public string ForeColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; OnPropertyChanged("ForeColor"); }
        }

        private string mouseColor = string.Empty;
        public string MouseColor
        {
            get { return this.mouseColor; }
            set { this.mouseColor = value; OnPropertyChanged("MouseColor"); }
        }

        /// <summary>
        /// Visible from the start of a query or set until its completion handler runs.
        /// </summary>
        private Visibility loadingVisibled = Visibility.Collapsed;
        public Visibility LoadingVisibled
        {
            get { return this.loadingVisibled; }
            set { this.loadingVisibled = value; OnPropertyChanged("LoadingVisibled"); }
        }

        /// <summary>
        /// Null until Init; the handlers check for null before calling dialog methods on it.
        /// </summary>
        private ScreenPage_OSDColorDialog ViewDialog;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ScreenPage_OSDColorDialogViewModel()
        {
            AthenaIIService.OnQueryOSDColorComplete += AthenaIIService_OnQueryOSDColorComplete;
            AthenaIIService.OnSetOSDColorComplete += AthenaIIService_OnSetOSDColorComplete;
        }

        public void Init(ScreenPage_OSDColorDialog view, int screenID)
        {
            this.ViewDialog = view;
            this.LoadingVisibled = Visibility.Visible;

            this.ScreenID = screenID;
            // The title joins the first resource text, the one-based screen number and the second
            // resource text, so screenID 0 is shown as 1.
            this.TitleTxt = string.Format("{0}{1} {2}",
                System.Windows.Application.Current.FindResource("ScreenManager_Dialog_ScreenOSDColorSet1").ToString(),
                this.ScreenID + 1,
                System.Windows.Application.Current.FindResource("ScreenManager_Dialog_ScreenOSDColorSet2").ToString());
            // The result is not returned here; it arrives through OnQueryOSDColorComplete, which
            // fills the colors and hides the loading indicator.
            AthenaIIService.QueryOSDColorInfo(this.ScreenID);
        }

        private void InitViewModel()
        {
            // If the screen has no entry, the color properties keep their previous values (empty
            // strings on a new instance), but loading is still hidden below.
            if (AthenaIIData.ScreenIDOSDInfoList.ContainsKey(this.ScreenID))
            {
                var objOSDInfo = AthenaIIData.ScreenIDOSDInfoList[this.ScreenID];

                this.BackColor = objOSDInfo.BackColor.ColorString;
                this.ForeColor = objOSDInfo.TextColor.ColorString;
                this.MouseColor = objOSDInfo.MouseColor.ColorString;
            }
            this.LoadingVisibled = Visibility.Collapsed;
        }

        public void Clear()
        {
            AthenaIIService.OnQueryOSDColorComplete -= AthenaIIService_OnQueryOSDColorComplete;
            AthenaIIService.OnSetOSDColorComplete -= AthenaIIService_OnSetOSDColorComplete;
        }

        /// <summary>
        /// OSD配置
        /// </summary>
        public void SetOSDColor()
        {
            this.LoadingVisibled = Visibility.Visible;

            // The bound values are color strings, while SetOSDColorInfo takes integers, so each
            // one is converted before sending.
            int backColor = ColorHelper.ConvertFromString(this.BackColor);
            int foreColor = ColorHelper.ConvertFromString(this.ForeColor);
            int mouseColor = ColorHelper.ConvertFromString(this.MouseColor);

            AthenaIIService.SetOSDColorInfo(this.ScreenID, backColor, foreColor, mouseColor);
        }

        #region 事件
        private void AthenaIIService_OnQueryOSDColorComplete(bool isSuccess, int screenID, string errMsg)
        {
            // The events are static and shared by every instance, so results for other screens are
            // ignored here.
            if (screenID == this.ScreenID)
            {
                // Queues the work on the application's UI dispatcher, where the bound properties
                // and the view's dialog methods are updated.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isSuccess)
                    {
                        this.InitViewModel();
                    }
                    else
                    {
                        this.LoadingVisibled = Visibility.Collapsed;
                        if (this.ViewDialog != null)
                        {
                            this.ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }
                }));
            }
        }

        private void AthenaIIService_OnSetOSDColorComplete(bool isSuccess, int screenID, string errMsg)
        {
            if (screenID == this.ScreenID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isSuccess)
                    {
                        // Loading is hidden before the dialog is closed with a success result.
                        this.LoadingVisibled = Visibility.Collapsed;
                        if (this.ViewDialog != null)
                        {
                            this.ViewDialog.SuccessCloseDialog();
                        }
                    }
                    else
                    {
                        // On failure the dialog stays open with the entered colors, so the user
                        // can retry.
                        this.LoadingVisibled = Visibility.Collapsed;
                        if (this.ViewDialog != null)
                        {
                            this.ViewDialog.ShowMessageDialog(errMsg);
                        }
                    }
                }));
            }
        }
        #endregion
    }
}
