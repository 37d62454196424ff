/*
 * View model for entering a licence string, sending it through AthenaIIService and showing the
 * outcome as a coloured message. UpdateLicense shows the loading indicator and starts the request.
 * The completion handler, attached in the constructor and detached only by Clear, hides the
 * indicator and fills ResultTxt and ResultTxtColor. Clear has to be called when the dialog ends so
 * the service event stops reaching this instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using EvdeVex.Common.MVVM;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;

namespace Valtano.Applications.ApolloPro.Views.Dialogs
{
    public class DeviceLicenseUpdateViewModel : BindableBase
    {
        private string licenseTxt = string.Empty;
        private string resultTxt = string.Empty;
        /// <summary>
        /// Colour names are stored as strings; the handler sets "Green" on success and "Red" on
        /// failure.
        /// </summary>
        private string resultTxtColor = "Red";
        private Visibility loadingVisibled = Visibility.Collapsed;

        public DeviceLicenseUpdateViewModel()
        {
            AthenaIIService.OnUpdateLicenseComplate += AthenaIIService_OnUpdateLicenseComplate;
        }

        public void Init() { }

        public void Clear() { AthenaIIService.OnUpdateLicenseComplate -= AthenaIIService_OnUpdateLicenseComplate; }

        #region properties
        public string LicenseTxt
        {
            get { return licenseTxt; }
            set { licenseTxt = value; OnPropertyChanged("LicenseTxt"); }
        }

        public string ResultTxt
        {
            get { return resultTxt; }
            set { resultTxt = value; OnPropertyChanged("ResultTxt"); }
        }

        public string ResultTxtColor
        {
            get { return resultTxtColor; }
            set { resultTxtColor = value; OnPropertyChanged("ResultTxtColor"); }
        }

        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set { loadingVisibled = value; this.OnPropertyChanged("LoadingVisibled"); }
        }
        #endregion properties

        #region methods
        public void UpdateLicense()
        {
            // A null or empty licence sends nothing and leaves the indicator hidden.
            // Whitespace-only text still passes this check and is sent.
            if (!string.IsNullOrEmpty(LicenseTxt))
            {
                LoadingVisibled = Visibility.Visible;
                AthenaIIService.UpdateLicense(LicenseTxt);
            }
        }
        #endregion methods

        #region events
        private void AthenaIIService_OnUpdateLicenseComplate(bool isSuccess, int senderID, string errMsg)
        {
            LoadingVisibled = Visibility.Collapsed;
            if (isSuccess)
            {
                ResultTxtColor = "Green";
                ResultTxt = Application.Current.FindResource("DataLayer_UpdateSuccess").ToString();
            }
            else
            {
                ResultTxtColor = "Red";
                // The failure resource text and errMsg are joined with no separator, so any
                // spacing has to come from the resource or the message itself.
                ResultTxt = string.Format("{0}{1}",Application.Current.FindResource("DataLayer_UpdateFailed").ToString(), errMsg);
            }
        }
        #endregion events

        #region fields
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion fields
    }
}
