using System;
using System.Reflection;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using System.Windows;
using EvdeVex.Common.LoggerManager;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    public class AboutDialogViewModel : BindableBase
    {
        /// <summary>
        /// The field initializer runs in the static constructor, so DeclaringType here is this
        /// class.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public AboutDialogViewModel()
        {
        }

        private string productName = "中控设备管理平台";
        public string ProductName
        {
            get
            {
                return productName;
            }
            set
            {
                productName = value;
                // The string must match the property name exactly, or bound controls are not told
                // to refresh.
                this.OnPropertyChanged("ProductName");
            }
        }

        private string version = "1.0.0.0001";
        public string Version
        {
            get { return version; }
            set
            {
                version = value;
                this.OnPropertyChanged("Version");
            }
        }

        private string buildTime = "2015/09/30";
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

        private string copyright = "示例制造厂";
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

        private string logoPath = string.Empty;
        public string LogoPath
        {
            get { return logoPath; }
            set
            {
                logoPath = value;
                this.OnPropertyChanged("LogoPath");
            }
        }

        /// <summary>
        /// Each value is assigned through its property setter, so a dialog that is already bound
        /// shows the new text at once.
        /// </summary>
        public void Init()
        {
            //获取Version
            Valtano.Applications.CentralConfigTool.Version ver = Valtano.Applications.CentralConfigTool.Version.ver;
            ProductName = ver.Product;
            Version = ver.VersionInfo;
            BuildTime = ver.BuiltTime;
            Copyright = ver.Copyright;
        }

        public void Clear()
        {

        }

    }
}
