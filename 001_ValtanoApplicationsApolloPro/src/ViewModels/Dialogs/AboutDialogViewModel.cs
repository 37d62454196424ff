using System;
using System.Reflection;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Applications.ApolloPro.ViewModels.Dialogs
{
    /// <summary>
    /// 关于对话框ViewModel
    /// </summary>
    public class AboutDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private string productName = string.Empty;
        private string version = string.Empty;
        private string buildTime = string.Empty;
        private string copyright = string.Empty;
        private string logoPath = string.Empty;

        public AboutDialogViewModel()
        {
        }

        #region 属性
        public string ProductName
        {
            get
            {
                return productName;
            }
            set
            {
                productName = value;
                this.OnPropertyChanged("ProductName");
            }
        }

        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                this.OnPropertyChanged("Version");
            }
        }

        public string BuildTime
        {
            get
            {
                return buildTime;
            }
            set
            {
                buildTime = value;
                this.OnPropertyChanged("BuildTime");
            }
        }

        public string Copyright
        {
            get
            {
                return copyright;
            }
            set
            {
                copyright = value;
                this.OnPropertyChanged("Copyright");
            }
        }

        public string LogoPath
        {
            get
            {
                return logoPath;
            }
            set
            {
                logoPath = value;
                this.OnPropertyChanged("LogoPath");
            }
        }
        #endregion

        /// <summary>
        /// Assigns through the property setters rather than the fields, so each bound value raises
        /// its notification.
        /// </summary>
        public void Init()
        {
            // Version here is read as a type name, not as the string property of the same name,
            // because a declaration's type position looks up types only.
            Version ver = Valtano.Applications.ApolloPro.Version.ver;
            this.ProductName = ver.Product;
            this.Version = ver.VersionInfo;
            this.BuildTime = ver.BuiltTime;
            this.Copyright = ver.Copyright;
        }

        public void Clear()
        {
        }
    }
}
