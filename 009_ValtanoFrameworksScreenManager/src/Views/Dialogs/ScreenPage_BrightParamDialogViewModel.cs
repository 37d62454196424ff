/*
 * Backs a dialog that reads and writes one signal's colour and picture values (red, green, blue,
 * bright, contrast, hue, saturation) through AthenaIIService. Init subscribes to the service's
 * query and set completion events, records the channel and logical IDs, shows the loading
 * indicator and starts a query. The query handler then fills the properties from
 * AthenaIIData.SignalInfoList. SetBrightParamInfo sends the current values, and its completion
 * handler may close the dialog. Both handlers ignore events for other logical IDs and move their
 * work onto the UI dispatcher. Clear must be called to detach the handlers.
 */
using System;
using System.Windows;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    public class ScreenPage_BrightParamDialogViewModel : BindableBase
    {
        /// <summary>
        /// The title is read from the application resources when the view model is constructed, so
        /// that resource key must exist by then.
        /// </summary>
        string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_BrightParam").ToString();
        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        int channelID = -1;
        /// <summary>
        /// The setter also updates ShowChannelID to the one-based value. For example, port 0 is
        /// shown as 1.
        /// </summary>
        public int ChannelID
        {
            get
            {
                return channelID;
            }
            set
            {
                channelID = value;
                ShowChannelID = channelID + 1;
                OnPropertyChanged("ChannelID");
            }
        }

        int logicalID = -1;
        public int LogicalID
        {
            get { return logicalID; }
            set
            {
                logicalID = value;
                OnPropertyChanged("LogicalID");
            }
        }

        /// <summary>
        /// This stays -1 until ChannelID is first assigned, because only the ChannelID setter
        /// changes it.
        /// </summary>
        int showChannelID = -1;
        public int ShowChannelID
        {
            get { return showChannelID; }
            set
            {
                showChannelID = value;
                OnPropertyChanged("ShowChannelID");
            }
        }

        int red = 0;
        public int Red
        {
            get { return red; }
            set
            {
                red = value;
                OnPropertyChanged("Red");
            }
        }

        int green = 0;
        public int Green
        {
            get { return green; }
            set
            {
                green = value;
                OnPropertyChanged("Green");
            }
        }

        int blue = 0;
        public int Blue
        {
            get { return blue; }
            set
            {
                blue = value;
                OnPropertyChanged("Blue");
            }
        }

        int bright = 0;
        public int Bright
        {
            get { return bright; }
            set
            {
                bright = value;
                OnPropertyChanged("Bright");
            }
        }

        int contrast = 0;
        public int Contrast
        {
            get { return contrast; }
            set
            {
                contrast = value;
                OnPropertyChanged("Contrast");
            }
        }

        int hue = 0;
        public int Hue
        {
            get { return hue; }
            set
            {
                hue = value;
                OnPropertyChanged("Hue");
            }
        }

        int saturation = 0;
        public int Saturation
        {
            get { return saturation; }
            set
            {
                saturation = value;
                OnPropertyChanged("Saturation");
            }
        }

        /// <summary>
        /// With no initialiser, this defaults to Visibility.Visible, the enum's zero value. So the
        /// VGA panel shows and CVBS is collapsed until a query says otherwise.
        /// </summary>
        Visibility vgaVisible;
        public Visibility VGAVisible
        {
            get { return vgaVisible; }
            set
            {
                vgaVisible = value;
                OnPropertyChanged("VGAVisible");
            }
        }

        Visibility cvbsVisible = Visibility.Collapsed;
        public Visibility CVBSVisible
        {
                get { return cvbsVisible; }
            set
            {
                cvbsVisible = value;
                OnPropertyChanged("CVBSVisible");
            }
        }

        Visibility loadingVisibled = Visibility.Collapsed;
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
        /// This is null until Init runs, which is why every handler checks it before calling the
        /// dialog.
        /// </summary>
        ScreenPage_BrightParamDialog ViewDialog;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(int port, int logical, ScreenPage_BrightParamDialog view)
        {
            ViewDialog = view;
            AthenaIIService.OnQueryBrightInputCardInfoComplete += AthenaIIService_OnQueryBrightInputCardInfoComplete;
            AthenaIIService.OnSetBrightInputCardInfoComplete += AthenaIIService_OnSetBrightInputCardInfoComplete;
            this.ChannelID = port;
            this.LogicalID = logical;
            this.LoadingVisibled = Visibility.Visible;
            AthenaIIService.QueryBrightnessInfo(this.LogicalID);
        }

        /// <summary>
        /// This runs on the UI thread after a successful query. If LogicalID has no entry in
        /// SignalInfoList, the values and panels stay as they were and only the loading indicator
        /// is hidden.
        /// </summary>
        private void InitViewModel()
        {
            if (AthenaIIData.SignalInfoList.ContainsKey(this.LogicalID))
            {
                SignalInfo signalInfo = AthenaIIData.SignalInfoList[this.LogicalID];
                // DVI and SDI3G_In select the VGA panel, while CVBS_In and SDI select the CVBS
                // panel. Any other type leaves visibility unchanged, so the earlier panel choice
                // is kept.
                if (signalInfo.Type == AthenaII_SubType.DVI || signalInfo.Type == AthenaII_SubType.SDI3G_In)
                {
                    this.VGAVisible = System.Windows.Visibility.Visible;
                    this.CVBSVisible = System.Windows.Visibility.Collapsed;
                }
                else if (signalInfo.Type == AthenaII_SubType.CVBS_In || signalInfo.Type == AthenaII_SubType.SDI)
                {
                    this.VGAVisible = System.Windows.Visibility.Collapsed;
                    this.CVBSVisible = System.Windows.Visibility.Visible;
                }

                this.Red = signalInfo.Red;
                this.Green = signalInfo.Green;
                this.Blue = signalInfo.Blue;
                this.Bright = signalInfo.Bright;
                this.Contrast = signalInfo.Contrast;
                this.Hue = signalInfo.Hue;
                this.Saturation = signalInfo.Saturation;
            }
            this.LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            AthenaIIService.OnQueryBrightInputCardInfoComplete -= AthenaIIService_OnQueryBrightInputCardInfoComplete;
            AthenaIIService.OnSetBrightInputCardInfoComplete -= AthenaIIService_OnSetBrightInputCardInfoComplete;
        }

        /// <summary>
        /// This carries the close decision from SetBrightParamInfo to the set completion handler.
        /// Only one pending request is tracked, so a second call overwrites it.
        /// </summary>
        bool IswillClose = false;
        /// <summary>
        /// 设置
        /// </summary>
        public void SetBrightParamInfo(int option)
        {
            this.LoadingVisibled = Visibility.Visible;
            int isVGA = 0;
            // The flag sent is 0 when the VGA panel is visible and 1 otherwise. For example, a
            // CVBS signal with the CVBS panel shown sends 1.
            if (this.VGAVisible == Visibility.Visible)
            {
                isVGA = 0;
            }
            else
            {
                isVGA = 1;
            }

            if (option == 1)
            {
                IswillClose = true;
            }
            else
            {
                IswillClose = false;
            }

            // The loading indicator stays visible until the set completion handler hides it.
            AthenaIIService.SetBrightnessInfo(this.LogicalID, isVGA, option, this.Red, this.Green, this.Blue, this.Bright, this.Contrast, this.Hue, this.Saturation);
        }

        /// <summary>
        /// The port argument is compared with LogicalID, not ChannelID. The update is queued with
        /// BeginInvoke so that bound properties and dialog calls run on the UI dispatcher.
        /// </summary>
        private void AthenaIIService_OnQueryBrightInputCardInfoComplete(bool isSuccess, int port, string errMsg)
        {
            if (port == this.LogicalID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isSuccess)
                    {
                        this.InitViewModel();
                    }
                    else
                    {
                        // On failure, the error text goes to the dialog. The loading indicator is
                        // hidden here because InitViewModel, which normally hides it, is skipped.
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                        this.LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }

        /// <summary>
        /// The loading indicator is hidden on either outcome. The dialog closes only after a
        /// successful set with option 1; a failed set shows the message and leaves the dialog open
        /// whatever option was used.
        /// </summary>
        private void AthenaIIService_OnSetBrightInputCardInfoComplete(bool isSuccess, int port, string errMsg)
        {
            if (port == this.LogicalID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isSuccess)
                    {
                        this.LoadingVisibled = Visibility.Collapsed;
                        if (IswillClose)
                        {
                            if (ViewDialog != null)
                            {
                                ViewDialog.SuccessCloseDialog();
                            }
                        }
                    }
                    else
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                        this.LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }
    }
}
