/*
 * Backs a dialog that uploads a chosen file's contents through AthenaIIService, either as raw
 * bytes (UploadDocument) or as text (UploadDocument2). Selecting a path clears the previous
 * result, resets its color name to Red and enables OK when the path is non-empty. Each upload
 * disables OK, and only a later FilePath change enables it again. The reply arrives through the
 * static OnSetUploadCentralFileInfoComplete event, which is subscribed in the constructor and
 * removed in Clear, and is shown as a green success or red failure message taken from application
 * resources.
 */
using System;
using System.Windows;
using System.Reflection;
using System.IO;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;

namespace Valtano.Applications.ApolloPro.ViewModels.Dialogs
{
    /// <summary>
    /// 文档配置上传对话框ViewModel
    /// </summary>
    public class CentralDocDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool okBtnEnabled;
        private string filePath = string.Empty;
        private string resultTxt = string.Empty;
        private string resultTxtColor = "Red";

        public CentralDocDialogViewModel()
        {
            AthenaIIService.OnSetUploadCentralFileInfoComplete += new EvdeVex.Core.Utilitys.QueryComplete(AthenaIIService_OnSetUploadCentralFileInfoComplete);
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
            AthenaIIService.OnSetUploadCentralFileInfoComplete -= new EvdeVex.Core.Utilitys.QueryComplete(AthenaIIService_OnSetUploadCentralFileInfoComplete);
        }

        private bool VerifyOKBtnCanEnabled()
        {
            bool isValidate = false;
            if (!string.IsNullOrEmpty(filePath))
            {
                isValidate = true;
            }
            return isValidate;
        }

        /// <summary>
        /// 上传文件方式2
        /// </summary>
        public void UploadDocument2()
        {
            this.OKBtnEnabled = false;
            // Reads the entire file as one string using StreamReader's default UTF-8 decoding with
            // byte-order-mark detection.
            StreamReader reader = new StreamReader(this.FilePath);
            string str = reader.ReadToEnd();
            reader.Close();
            AthenaIIService.UploadCentralPageInfo2(str);
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        public void UploadDocument()
        {
            this.OKBtnEnabled = false;
            // Each pass reads a chunk of 102400 bytes, which is 100 KiB.
            int byteSize = 102400;
            byte[] buff = new byte[byteSize];
            FileStream fs = null;
            bool isReadErr = false;
            byte[] totalBuff = null;
            try
            {
                // FileShare.ReadWrite lets the file be opened even while another process holds it
                // open for writing.
                fs = new FileStream(this.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                long flen = fs.Length;
                totalBuff = new byte[flen];
                // flen / byteSize is integer division, so count is the number of whole chunks, and
                // the <= bound below adds one pass for the remainder. For example, 250000 bytes
                // gives count 2 and three reads of 102400, 102400 and 45200 bytes. 204800 bytes
                // also gives three passes, and the last one reads 0 bytes and copies nothing.
                int count = (int)Math.Ceiling((double)(flen / byteSize));
                long num = 0L;
                for (int i = 0; i <= count; i++)
                {
                    int r = fs.Read(buff, 0, byteSize);
                    // num is the running offset into totalBuff, so each chunk lands directly after
                    // the previous one.
                    Array.Copy(buff, 0, totalBuff, num, r);
                    num += r;
                }
            }
            catch (Exception ex)
            {
                // On any open or read failure the error is logged and no upload is sent.
                isReadErr = true;
                logger.Error(ex.Message, ex);
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            if (!isReadErr)
            {
                if (totalBuff != null)
                {
                    AthenaIIService.UploadCentralPageInfo(totalBuff);
                }
            }
        }

        /// <summary>
        /// senderID is not used, and the failure text is the resource string followed directly by
        /// errMsg with no separator.
        /// </summary>
        private void AthenaIIService_OnSetUploadCentralFileInfoComplete(bool isSuccess, int senderID, string errMsg)
        {
            if (isSuccess)
            {
                this.ResultTxtColor = "Green";
                this.ResultTxt = Application.Current.FindResource("DataLayer_UploadSuccess").ToString();
            }
            else
            {
                this.ResultTxtColor = "Red";
                this.ResultTxt = string.Format("{0}{1}", Application.Current.FindResource("DataLayer_UploadFailed").ToString(), errMsg);
            }
        }
    }
}
