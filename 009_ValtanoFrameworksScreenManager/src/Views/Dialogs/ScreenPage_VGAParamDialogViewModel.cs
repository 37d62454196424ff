/*
 * View model for a dialog that reads and edits the VGA timing parameters of one logical input port
 * through AthenaIIService. Init stores the view, subscribes three completion handlers, sets the
 * port IDs, shows the loading overlay and sends a query. The query callback is queued onto the UI
 * dispatcher, and InitViewModel then copies the values from AthenaIIData.SignalInfoList into the
 * bound properties. SetVGAParamInfo, ResetVGAParamInfo and AutoVGAParamInfo each show the overlay
 * and send a request. Clear must be called once for each Init, because every Init adds the
 * handlers again.
 */
using System;
using System.Windows;

using EvdeVex.Common.MVVM;
using EvdeVex.Common.Models;

using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// VGA parameter dialog view model
    /// </summary>
    public class ScreenPage_VGAParamDialogViewModel : BindableBase
    {
        /// <summary>
        /// Title text
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_VGAConfig").ToString();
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
                // The displayed number is one higher than the logical ID, so logical port 3 shows
                // as 4. The derived value is refreshed only through this setter, so it tracks
                // LogicalID only when LogicalID is assigned through the property.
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
        /// HStart
        /// </summary>
        private int hstart;
        /// <summary>
        /// HStart
        /// </summary>
        public int VGAHStart
        {
            get { return hstart; }
            set
            {
                hstart = value;
                OnPropertyChanged("VGAHStart");
            }
        }

        /// <summary>
        /// HSize
        /// </summary>
        private int hsize;
        /// <summary>
        /// HSize
        /// </summary>
        public int VGAActLine
        {
            get { return hsize; }
            set
            {
                hsize = value;
                OnPropertyChanged("VGAActLine");
            }
        }

        /// <summary>
        /// VStart
        /// </summary>
        private int vstart;
        /// <summary>
        /// VStart
        /// </summary>
        public int VGAVStart
        {
            get { return vstart; }
            set
            {
                vstart = value;
                OnPropertyChanged("VGAVStart");
            }
        }

        /// <summary>
        /// VSize
        /// </summary>
        private int vsize;
        /// <summary>
        /// VSize
        /// </summary>
        public int VGAActPixel
        {
            get { return vsize; }
            set
            {
                vsize = value;
                OnPropertyChanged("VGAActPixel");
            }
        }

        /// <summary>
        /// TotalCol
        /// </summary>
        private int totalcol;
        /// <summary>
        /// TotalCol
        /// </summary>
        public int VGATotalCol
        {
            get { return totalcol; }
            set
            {
                totalcol = value;
                OnPropertyChanged("VGATotalCol");
            }
        }

        /// <summary>
        /// Interlace
        /// </summary>
        private int interlace;
        /// <summary>
        /// Interlace
        /// </summary>
        public int VGAInterlace
        {
            get { return interlace; }
            set
            {
                interlace = value;
                OnPropertyChanged("VGAInterlace");
            }
        }

        /// <summary>
        /// Phase
        /// </summary>
        private int phase;
        /// <summary>
        /// Phase
        /// </summary>
        public int VGAPhase
        {
            get { return phase; }
            set
            {
                // Any value outside 0..31 is replaced by 31 rather than rejected. For example, 17
                // is kept, while 40 and -1 both become 31. The change notification is raised in
                // both cases, so a bound field shows the corrected value.
                if (value >= 0 && value <= 31)
                {
                    phase = value;
                }
                else
                {
                    phase = 31;
                }
                OnPropertyChanged("VGAPhase");
            }
        }

        /// <summary>
        /// AmpBrigConvType
        /// </summary>
        private int type;
        /// <summary>
        /// AmpBrigConvType
        /// </summary>
        public int VGAType
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("VGAType");
            }
        }

        /// <summary>
        /// Original AmpBrigConvType
        /// </summary>
        private int OrgType;

        /// <summary>
        /// Drives the loading overlay. Each request method sets it to Visible. The completion paths
        /// set it back to Collapsed: InitViewModel after a successful query, or a failure branch.
        /// </summary>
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
        private ScreenPage_VGAParamDialog ViewDialog;

        /// <summary>
        /// Refresh the interface configuration data
        /// </summary>
        public void Init(int port, int logical, ScreenPage_VGAParamDialog view)
        {
            // The order matters. The view is stored and the handlers are attached before the query
            // is sent, so a completion cannot arrive while no one is listening. LogicalID is set
            // before the query because the query uses it and every handler compares the reported
            // port against it.
            ViewDialog = view;
            AthenaIIService.OnQueryVGAInputCardInfoComplete += AthenaIIService_OnQueryVGAInputCardInfoComplete;
            AthenaIIService.OnSetVGAInputCardInfoComplete += AthenaIIService_OnSetVGAInputCardInfoComplete;
            AthenaIIService.OnSetVGAInputCardResetInfoComplete += AthenaIIService_OnSetVGAInputCardResetInfoComplete;
            ChannelID = port;
            LogicalID = logical;
            LoadingVisibled = Visibility.Visible;
            // No value is returned. The result arrives later through
            // OnQueryVGAInputCardInfoComplete, which fills the properties from the shared signal
            // cache.
            AthenaIIService.QueryVGASignalDetailInfo(LogicalID);
        }

        /// <summary>
        /// Initialize data to UI
        /// </summary>
        private void InitViewModel()
        {
            // If the cache has no entry for this port, the properties keep their current values,
            // yet the overlay is still hidden below. The dialog then shows whatever was there
            // before, which is zeros on a first load.
            if (AthenaIIData.SignalInfoList.ContainsKey(LogicalID))
            {
                SignalInfo info = AthenaIIData.SignalInfoList[LogicalID];
                VGAHStart = info.VGAHStart;
                VGAVStart = info.VGAVStart;
                VGAActLine = info.VGAActLine;
                VGAActPixel = info.VGAActPixel;
                VGATotalCol = info.VGATotalCol;
                VGAInterlace = info.VGAInterlace;
                VGAPhase = info.VGAPhase;
                // The chained assignment sets VGAType through its setter, which raises the
                // notification, and then copies the same value into OrgType. That snapshot is what
                // SetVGAParamInfo compares against to detect a type change.
                OrgType = VGAType = info.VGAType;
            }

            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// Clear data
        /// </summary>
        public void Clear()
        {
            // Removes exactly the three handlers that Init added. Without this, a closed dialog
            // would keep reacting to service completions for its port.
            AthenaIIService.OnQueryVGAInputCardInfoComplete -= AthenaIIService_OnQueryVGAInputCardInfoComplete;
            AthenaIIService.OnSetVGAInputCardInfoComplete -= AthenaIIService_OnSetVGAInputCardInfoComplete;
            AthenaIIService.OnSetVGAInputCardResetInfoComplete -= AthenaIIService_OnSetVGAInputCardResetInfoComplete;
        }

        /// <summary>
        /// Set
        /// </summary>
        public void SetVGAParamInfo()
        {
            LoadingVisibled = Visibility.Visible;
            bool isFormat = false;
            // isFormat is true only when the type differs from the value loaded by the last
            // successful query. For example, if the loaded type is 2 and the user picks 3, it is
            // true; if the user switches back to 2, it is false.
            if (OrgType != VGAType)
            {
                isFormat = true;
            }
            // The argument order is HStart, VStart, ActLine, ActPixel, Type, TotalCol, Interlace,
            // Phase. This differs from the order in which the properties are declared, so keep it
            // intact when editing.
            AthenaIIService.SetVGASignalDetailInfo(LogicalID, VGAHStart, VGAVStart, VGAActLine, VGAActPixel,
                VGAType, VGATotalCol, VGAInterlace, VGAPhase, isFormat);
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void ResetVGAParamInfo()
        {
            LoadingVisibled = Visibility.Visible;
            // The overlay stays visible across the whole reset. On success, the reset handler
            // sends a fresh query, and only that query's completion hides the overlay and reloads
            // the fields.
            AthenaIIService.SetVGAResetInfo(LogicalID);
        }

        /// <summary>
        /// Auto
        /// </summary>
        public void AutoVGAParamInfo()
        {
            LoadingVisibled = Visibility.Visible;
            AthenaIIService.SetVGAAutoInfo(LogicalID);
        }

        /// <summary>
        /// Callback returning structure for querying VGA input card signal detail information
        /// </summary>
        /// <param name="isSuccess">Whether the information querying operation was successful</param>
        /// <param name="port">Logical port number</param>
        /// <param name="errMsg">Error cause</param>
        private void AthenaIIService_OnQueryVGAInputCardInfoComplete(bool isSuccess, int port, string errMsg)
        {
            // Every completion event reports a port, so results for other logical ports are
            // ignored here. This covers other dialogs that use the same service events.
            if (port == LogicalID)
            {
                // BeginInvoke queues the work asynchronously on the UI dispatcher. Bound
                // properties and view methods are therefore touched on the UI thread, whichever
                // thread raised the event.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    if (isSuccess)
                    {
                        InitViewModel();
                    }
                    else
                    {
                        // On a failed query the fields keep their previous values. The error text
                        // is shown through the view when one is attached, and the overlay is
                        // hidden so the user can retry.
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                        LoadingVisibled = Visibility.Collapsed;
                    }
                }));
            }
        }

        /// <summary>
        /// Callback returning structure for setting VGA signal detail information
        /// </summary>
        /// <param name="isSuccess">Whether the information setting operation was successful</param>
        /// <param name="port">Logical port number</param>
        /// <param name="errMsg">Error cause</param>
        private void AthenaIIService_OnSetVGAInputCardInfoComplete(bool isSuccess, int port, string errMsg)
        {
            if (port == LogicalID)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    // A successful set closes the dialog and leaves the overlay as it is, since
                    // the view goes away. A failure shows the error and hides the overlay, leaving
                    // the edited values in place.
                    if (isSuccess)
                    {
                        if (ViewDialog != null)
                        {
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

        /// <summary>
        /// Callback returning structure for resetting VGA signal detail information
        /// </summary>
        /// <param name="isSuccess">Whether the information setting operation was successful</param>
        /// <param name="port">Logical port number</param>
        /// <param name="errMsg">Error cause</param>
        private void AthenaIIService_OnSetVGAInputCardResetInfoComplete(bool isSuccess, int port, string errMsg)
        {
            if (port == LogicalID)
            {
                // On success the follow-up query is sent directly, without the dispatcher, because
                // it only issues a request and touches no UI state. Only the failure branch, which
                // updates the view and the overlay, is marshalled to the UI thread.
                if (isSuccess)
                {
                    AthenaIIService.QueryVGASignalDetailInfo(LogicalID);
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                        }
                        LoadingVisibled = Visibility.Collapsed;
                    }));
                }
            }
        }
    }
}
