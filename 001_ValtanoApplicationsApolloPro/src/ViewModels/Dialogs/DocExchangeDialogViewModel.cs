/*
 * Backs a dialog that exchanges document configuration files, taking the current file path and a
 * new file path. Editing either path clears the last result, resets its color name to Red and
 * enables OK only when both paths are non-empty. ExchangeDocument disables OK, calls
 * AthenaIIService.ExchangedDocumentConfigFiles and writes a green or red localized result
 * immediately. Because it does not wait on any event, Init and Clear have nothing to set up or
 * release.
 */
using System.Windows;
using System.Reflection;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;

namespace Valtano.Applications.ApolloPro.ViewModels.Dialogs
{
    /// <summary>
    /// 配置文件交换对话框
    /// </summary>
    public class DocExchangeDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool okBtnEnabled;
        private string filePath = string.Empty;
        private string newFilePath = string.Empty;
        private string resultTxt = string.Empty;
        private string resultTxtColor = "Red";

        public DocExchangeDialogViewModel()
        {
        }

        #region 属性
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
                this.OnPropertyChanged("FilePath");
                this.ResultTxt = string.Empty;
                this.ResultTxtColor = "Red";
                this.OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

        public string NewFilePath
        {
            get
            {
                return newFilePath;
            }
            set
            {
                newFilePath = value;
                this.OnPropertyChanged("NewFilePath");
                this.ResultTxt = string.Empty;
                this.ResultTxtColor = "Red";
                this.OKBtnEnabled = VerifyOKBtnCanEnabled();
            }
        }

        public string ResultTxt
        {
            get
            {
                return resultTxt;
            }
            set
            {
                resultTxt = value;
                this.OnPropertyChanged("ResultTxt");
            }
        }

        public string ResultTxtColor
        {
            get
            {
                return resultTxtColor;
            }
            set
            {
                resultTxtColor = value;
                this.OnPropertyChanged("ResultTxtColor");
            }
        }

        public bool OKBtnEnabled
        {
            get
            {
                return okBtnEnabled;
            }
            set
            {
                okBtnEnabled = value;
                this.OnPropertyChanged("OKBtnEnabled");
            }
        }
        #endregion

        public void Init()
        {
        }

        public void Clear()
        {
        }

        private bool VerifyOKBtnCanEnabled()
        {
            bool isValidate = false;
            // Both paths are required, and an empty one keeps OK disabled.
            if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(newFilePath))
            {
                isValidate = true;
            }
            return isValidate;
        }

        /// <summary>
        /// 交换文档
        /// </summary>
        public void ExchangeDocument()
        {
            // OK is enabled again only by editing one of the two paths, so the same exchange
            // cannot be repeated without a change.
            this.OKBtnEnabled = false;
            // The exchange runs locally and returns its result at once.
            bool isSuccess = AthenaIIService.ExchangedDocumentConfigFiles(this.FilePath, this.NewFilePath);
            // Color and text come from the same flag, so success always pairs Green with
            // DataLayer_UpdateSuccess and failure pairs Red with DataLayer_UpdateFailed.
            this.ResultTxtColor = isSuccess ? "Green" : "Red";
            // FindResource throws if the chosen key is missing from application resources.
            this.ResultTxt = Application.Current.FindResource(isSuccess ? "DataLayer_UpdateSuccess" : "DataLayer_UpdateFailed").ToString();
        }

        /// <summary>
        /// Maps a password-change outcome to the DataLayer_Pass result strings, and on failure
        /// joins the resource text and errMsg with a space.
        /// </summary>
        private void AthenaIIService_OnSetUserPassComplete(bool isSuccess, string errMsg)
        {
            if (isSuccess)
            {
                this.ResultTxtColor = "Green";
                this.ResultTxt = Application.Current.FindResource("DataLayer_PassSuccess").ToString();
            }
            else
            {
                this.ResultTxtColor = "Red";
                this.ResultTxt = string.Format("{0} {1}", Application.Current.FindResource("DataLayer_PassFailed").ToString(), errMsg);
            }
        }
    }
}
