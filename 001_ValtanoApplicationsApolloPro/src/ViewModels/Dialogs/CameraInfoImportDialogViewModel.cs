/*
 * Backs a dialog that imports camera information from a spreadsheet file. Choosing a path enables
 * the OK button, and an upload reads the cameras from the file and passes them to the service. The
 * service reports completion through a static event subscribed in the constructor, and the handler
 * turns the result into a green success or red failure message. Clear must run when the dialog
 * closes, or the static event keeps this instance alive and keeps updating it.
 */
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Services;

namespace Valtano.Applications.ApolloPro.ViewModels.Dialogs
{
    public class CameraInfoImportDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private string filePath = string.Empty;
        private bool okBtnEnabled = false;

        private string resultTxt = string.Empty;
        /// <summary>
        /// Color name for the result text, switched between "Red" and "Green".
        /// </summary>
        private string resultTxtColor = "Red";

        public CameraInfoImportDialogViewModel()
        {
            AthenaIIService.OnImportCameraListComplete += new EvdeVex.Core.Utilitys.QueryComplete(AthenaIIService_OnImportCameraListComplete);
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
                OnPropertyChanged("FilePath");
                // A newly chosen file clears the previous result and resets its color before OK is
                // re-evaluated.
                ResultTxt = string.Empty;
                ResultTxtColor = "Red";
                OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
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
          
        }

        public void Clear()
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method, so it matches the one added in the constructor.
            AthenaIIService.OnImportCameraListComplete -= new EvdeVex.Core.Utilitys.QueryComplete(AthenaIIService_OnImportCameraListComplete);
        }

        private bool VerifyOKBtnCanEnabled()
        {
            bool isCanEnabled = false;
            // Only checks that a path was entered, not that the file exists.
            if (!string.IsNullOrEmpty(filePath))
            {
                isCanEnabled = true;
            }

            return isCanEnabled;
        }

        public void UploadDocument()
        {
           // A null or empty result skips the service call, so no completion is reported and the
           // result text stays empty.
           var cameras =  ExcelHelper.ImportCameraInfoFromExcel(FilePath);
           if (cameras != null && cameras.Count > 0)
           {
               AthenaIIService.ImportCameraNode(cameras);
           }
        }

        /// <summary>
        /// Same flow as UploadDocument, but with the alternate reader and import call.
        /// </summary>
        public void UploadDocument2()
        {
            var cameras = ExcelHelper.ImportCameraInfoFromExcel2(FilePath);
            if (cameras != null && cameras.Count > 0)
            {
                AthenaIIService.ImportCameraNode2(cameras);
            }
        }

        /// <summary>
        /// senderID is ignored. On failure the service message is appended right after the
        /// localized prefix, with no separator.
        /// </summary>
        private void AthenaIIService_OnImportCameraListComplete(bool isSuccess, int senderID, string errMsg)
        {
            if (isSuccess)
            {
                ResultTxtColor = "Green";             
                ResultTxt = System.Windows.Application.Current.FindResource("DataLayer_ImportSuccess").ToString();
            }
            else
            {
                ResultTxtColor = "Red";
                ResultTxt =string.Format("{0}{1}", System.Windows.Application.Current.FindResource("DataLayer_ImportFailed").ToString(), errMsg);
            }
        }
    }
}
