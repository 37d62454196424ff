using System;
using System.Windows;

using EvdeVex.Common.MVVM;
using EvdeVex.Common.Models;

using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// Input port signal clipping dialog view model
    /// </summary>
    public class ScreenPage_SignalClipDialogViewModel : BindableBase
    {
        /// <summary>
        /// Title text
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_ClipConfig").ToString();
        /// <summary>
        /// Title text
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
        /// Port ID
        /// </summary>
        private int channelID = -1;
        /// <summary>
        /// Port ID
        /// </summary>
        public int ChannelID
        {
            get { return channelID; }
            set
            {
                channelID = value;
                OnPropertyChanged("ChannelID");
            }
        }

        /// <summary>
        /// Logical port ID
        /// </summary>
        private int logicalID = -1;
        /// <summary>
        /// Logical port ID
        /// </summary>
        public int LogicalID
        {
            get { return logicalID; }
            set
            {
                logicalID = value;
                OnPropertyChanged("LogicalID");
                // The displayed port number is one-based, so logical port 0 shows as 1; setting
                // LogicalID always overwrites any value set on ShowChannelID directly.
                ShowChannelID = logicalID + 1;
            }
        }

        /// <summary>
        /// Displayed port ID
        /// </summary>
        private int showChannelID = -1;
        /// <summary>
        /// Displayed port ID
        /// </summary>
        public int ShowChannelID
        {
            get { return showChannelID; }
            set
            {
                showChannelID = value;
                OnPropertyChanged("ShowChannelID");
            }
        }

        /// <summary>
        /// Resolution width
        /// </summary>
        private int pixWidth;
        /// <summary>
        /// Resolution width
        /// </summary>
        public int PixWidth
        {
            get { return pixWidth; }
            set
            {
                pixWidth = value;
                OnPropertyChanged("PixWidth");
            }
        }

        /// <summary>
        /// Resolution height
        /// </summary>
        private int pixHeight;
        /// <summary>
        /// Resolution height
        /// </summary>
        public int PixHeight
        {
            get { return pixHeight; }
            set
            {
                pixHeight = value;
                OnPropertyChanged("PixHeight");
            }
        }

        /// <summary>
        /// Left
        /// </summary>
        private int left;
        /// <summary>
        /// Left
        /// </summary>
        public int Left
        {
            get { return left; }
            set
            {
                left = value;
                OnPropertyChanged("Left");
            }
        }

        /// <summary>
        /// Right
        /// </summary>
        private int right;
        /// <summary>
        /// Right
        /// </summary>
        public int Right
        {
            get { return right; }
            set
            {
                right = value;
                OnPropertyChanged("Right");
            }
        }

        /// <summary>
        /// Top
        /// </summary>
        private int top;
        /// <summary>
        /// Top
        /// </summary>
        public int Top
        {
            get { return top; }
            set
            {
                top = value;
                OnPropertyChanged("Top");
            }

        }

        /// <summary>
        /// Bottom
        /// </summary>
        private int bottom;
        /// <summary>
        /// Bottom
        /// </summary>
        public int Bottom
        {
            get { return bottom; }
            set
            {
                bottom = value;
                OnPropertyChanged("Bottom");
            }
        }

        /// <summary>
        /// H Gap start
        /// </summary>
        private int hGapStart;
        /// <summary>
        /// H Gap start
        /// </summary>
        public int HGapStart
        {
            get { return hGapStart; }
            set
            {
                hGapStart = value;
                OnPropertyChanged("HGapStart");
            }
        }

        /// <summary>
        /// H Gap width
        /// </summary>
        private int hGapWidth;
        /// <summary>
        /// H Gap width
        /// </summary>
        public int HGapWidth
        {
            get { return hGapWidth; }
            set
            {
                hGapWidth = value;
                OnPropertyChanged("HGapWidth");
            }
        }

        /// <summary>
        /// V Gap start
        /// </summary>
        private int vGapStart;
        /// <summary>
        /// V Gap start
        /// </summary>
        public int VGapStart
        {
            get { return vGapStart; }
            set
            {
                vGapStart = value;
                OnPropertyChanged("VGapStart");
            }
        }

        /// <summary>
        /// V Gap width
        /// </summary>
        private int vGapWidth;
        /// <summary>
        /// V Gap width
        /// </summary>
        public int VGapWidth
        {
            get { return vGapWidth; }
            set
            {
                vGapWidth = value;
                OnPropertyChanged("VGapWidth");
            }
        }

        /// <summary>
        /// Whether it's CVBS
        /// </summary>
        public bool IsCvbs;
        /// <summary>
        /// Only ever switched to Visible, never back to Collapsed, so one view model instance
        /// should not be reused for a non-CVBS port after showing a CVBS one.
        /// </summary>
        private Visibility cvbsVisibled = Visibility.Collapsed;
        public Visibility CvbsVisibled
        {
            get { return cvbsVisibled; }
            set
            {
                cvbsVisibled = value;
                OnPropertyChanged("CvbsVisibled");
            }
        }

        private Visibility loadingVisibled = Visibility.Collapsed;
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }

        /// <summary>
        /// Current view
        /// </summary>
        private ScreenPage_SignalClipDialog ViewDialog;

        /// <summary>
        /// Refresh the interface configuration data
        /// </summary>
        public void Init(int port, int logical, ScreenPage_SignalClipDialog view)
        {
            ViewDialog = view;
            // Handlers are added on every call and removed only by Clear, so calling Init twice
            // without Clear delivers each completion twice.
            AthenaIIService.OnQueryClipInputCardInfoComplete += AthenaIIService_OnQueryClipInputCardInfoComplete;
            AthenaIIService.OnSetClipInputCardInfoComplete += AthenaIIService_OnSetClipInputCardInfoComplete;
            ChannelID = port;
            // LogicalID must be set before the query, because the completion handlers drop any
            // reply whose port differs from it.
            LogicalID = logical;
            // Stays visible until a query completion arrives for this port; if none arrives, the
            // busy indicator is never hidden.
            LoadingVisibled = Visibility.Visible;
            // The query reply does not carry the data; InitViewModel reads it afterwards from
            // AthenaIIData.SignalInfoList.
            AthenaIIService.QuerySignalClipInfo(LogicalID);
        }

        /// <summary>
        /// Initialize data to UI
        /// </summary>
        private void InitViewModel()
        {
            // If the port has no entry, the fields keep their previous values, yet the view is
            // still refreshed and the busy indicator hidden.
            if (AthenaIIData.SignalInfoList.ContainsKey(LogicalID))
            {
                SignalInfo info = AthenaIIData.SignalInfoList[LogicalID];
                Left = info.ClipLeft;
                Right = info.ClipRight;
                Top = info.ClipTop;
                Bottom = info.ClipBottom;
                // HSize and VSize are cast to int, so a value beyond int range would not survive
                // the conversion.
                PixWidth = (int)info.HSize;
                PixHeight = (int)info.VSize;
                HGapStart = info.ClipHGapStart;
                HGapWidth = info.ClipHGapSize;
                VGapStart = info.ClipVGapStart;
                VGapWidth = info.ClipVGapSize;
                // Both CVBS and CVBS_HD count as composite sources; IsCvbs is sent back unchanged
                // with every set request.
                if (info.Type == AthenaII_SubType.CVBS || info.Type == AthenaII_SubType.CVBS_HD)
                {
                    IsCvbs = true;
                    CvbsVisibled = Visibility.Visible;
                }
                else
                {
                    IsCvbs = false;
                }
            }

            // The view refreshes only after all properties above are assigned, so it reads the
            // complete set of values.
            if (ViewDialog != null)
            {
                ViewDialog.InitUIData();
            }

            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// Clear data
        /// </summary>
        public void Clear()
        {
            // Must run when the dialog closes; the static service events otherwise keep this
            // instance and its view alive and keep calling them.
            AthenaIIService.OnQueryClipInputCardInfoComplete -= AthenaIIService_OnQueryClipInputCardInfoComplete;
            AthenaIIService.OnSetClipInputCardInfoComplete -= AthenaIIService_OnSetClipInputCardInfoComplete;
        }

        /// <summary>
        /// Set data
        /// </summary>
        public void SetParamInfo()
        {
            LoadingVisibled = Visibility.Visible;
            // The values are sent exactly as bound, with no range check here; the result arrives
            // through OnSetClipInputCardInfoComplete.
            AthenaIIService.SetSignalClipInfo(LogicalID, Left, Right, Top, Bottom,HGapStart,HGapWidth,VGapStart,VGapWidth, IsCvbs);
        }

        /// <summary>
        /// Callback returning structure for querying input card signal clipping information
        /// </summary>
        /// <param name="isSuccess">Whether the information querying operation was successful</param>
        /// <param name="port">Logical port number</param>
        /// <param name="errMsg">Error cause</param>
        private void AthenaIIService_OnQueryClipInputCardInfoComplete(bool isSuccess, int port, string errMsg)
        {
            // Replies for other ports are ignored, since the service events are shared by every
            // subscriber.
            if (port == LogicalID)
            {
                // The service may raise this off the UI thread, so all view and property updates
                // are marshalled to the dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    if (isSuccess)
                    {
                        InitViewModel();
                    }
                    else
                    {
                        if (ViewDialog != null)
                        {
                            // On failure the view is still refreshed from the current, possibly
                            // default, values before the error is shown.
                            ViewDialog.InitUIData();
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                        LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }

        /// <summary>
        /// Callback returning structure for setting information after input card signal clipping
        /// </summary>
        /// <param name="isSuccess">Whether the information setting operation was successful</param>
        /// <param name="port">Logical port number</param>
        /// <param name="errMsg">Error cause</param>
        private void AthenaIIService_OnSetClipInputCardInfoComplete(bool isSuccess, int port, string errMsg)
        {
            if (port == LogicalID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    if (isSuccess)
                    {
                        if (ViewDialog != null)
                        {
                            // On success the busy indicator is left visible, because the dialog is
                            // closed.
                            ViewDialog.SuccessCloseDialog();
                        }
                    }
                    else
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                        LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }
    }
}
