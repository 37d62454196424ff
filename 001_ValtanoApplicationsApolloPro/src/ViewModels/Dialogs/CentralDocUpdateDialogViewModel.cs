/*
 * Backs a dialog that refreshes the central configuration. Init deletes the local Images folder
 * and client_central.xml under the current directory, shows an updating message with OK disabled,
 * and asks the service to download the central page info. Completion arrives through a static
 * service event subscribed in the constructor; its handler shows success or failure and enables OK
 * either way. Clear unsubscribes that handler and must run when the dialog closes.
 */
using System;
using System.IO;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Services;

namespace Valtano.Applications.ApolloPro.ViewModels.Dialogs
{
    public class CentralDocUpdateDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private bool okBtnEnabled = false;

        private string resultTxt = string.Empty;
        private string resultTxtColor = "Red";
        public CentralDocUpdateDialogViewModel()
        {
            AthenaIIService.OnSetDownloadCentralFileInfoComplete += new EvdeVex.Core.Utilitys.QueryComplete(AthenaIIService_OnSetUpdateCentralFileInfoComplete);
        }
     
        public string ResultTxt
        {
            get
            {
                return this.resultTxt;
            }
            set
            {
                this.resultTxt = value;
                OnPropertyChanged("ResultTxt");
            }
        }

        public string ResultTxtColor
        {
            get
            {
                return this.resultTxtColor;
            }
            set
            {
                this.resultTxtColor = value;
                OnPropertyChanged("ResultTxtColor");
            }
        }

        public bool OKBtnEnabled
        {
            get { return okBtnEnabled; }
            set
            {
                okBtnEnabled = value;
                OnPropertyChanged("OKBtnEnabled");
            }
        }

        public void Init()
        {
           try
            {
                // Both paths are built from the process's current working directory, not the
                // executable's folder, so they depend on where the process was started.
                var outPath = string.Format("{0}\\Images", Environment.CurrentDirectory);
                var centralConfig = string.Format("{0}\\client_central.xml", Environment.CurrentDirectory);

                if (Directory.Exists(outPath))
                {
                    // The recursive delete removes the folder and all of its contents; a locked
                    // file throws, and the catch handles it.
                    Directory.Delete(outPath,true);
                }

                if (File.Exists(centralConfig))
                {
                    File.Delete(centralConfig);
                }
                // OK stays disabled until the completion handler runs, so the dialog cannot be
                // confirmed during the download.
                OKBtnEnabled = false;
                 ResultTxt = System.Windows.Application.Current.FindResource("DataLayer_Updating").ToString();
                 ResultTxtColor = "Green";
                 // If this call or the deletes above throw, OK is enabled with a red error
                 // message, so the user can still close the dialog.
                 AthenaIIService.DownloadCentralPageInfo();
            }
            catch (Exception ex)
           {
               logger.Error(ex.Message, ex);
               ResultTxt = string.Format("{0}{1}", System.Windows.Application.Current.FindResource("DataLayer_UpdateError").ToString(), System.Windows.Application.Current.FindResource("DataLayer_UpdateError2").ToString());
                ResultTxtColor = "Red";
                OKBtnEnabled = true;
           }
        }

        public void Clear()
        {
            AthenaIIService.OnSetDownloadCentralFileInfoComplete -= new EvdeVex.Core.Utilitys.QueryComplete(AthenaIIService_OnSetUpdateCentralFileInfoComplete);
        }

        /// <summary>
        /// Both outcomes enable OK and differ only in text and color; errMsg follows the failure
        /// prefix with no separator.
        /// </summary>
        private void AthenaIIService_OnSetUpdateCentralFileInfoComplete(bool isSuccess, int senderID, string errMsg)
        {
            if (isSuccess)
            {
                ResultTxtColor = "Green";
                ResultTxt = System.Windows.Application.Current.FindResource("DataLayer_UpdateSuccess").ToString();
                OKBtnEnabled = true;
            }
            else
            {
                ResultTxtColor = "Red";
                ResultTxt = string.Format("{0}{1}", System.Windows.Application.Current.FindResource("DataLayer_UpdateFailed").ToString(), errMsg);
                OKBtnEnabled = true;
            }
        }
    }
}
