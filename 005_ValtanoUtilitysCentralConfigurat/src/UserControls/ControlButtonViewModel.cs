using EvdeVex.Common.MVVM;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls
{
    /// <summary>
    /// 控制按钮根据内容的变更来切换对应的ViewModel变量值
    /// </summary>
    public class ControlButtonViewModel : BindableBase
    {
        #region -- Fields --

        /// <summary>
        /// normal image path
        /// </summary>
        public const string ImagePathNormal = "/CentralConfigurationTool;component/Resources/arrow.png";

        /// <summary>
        /// mouse down image path
        /// </summary>
        public const string ImagePathDown = "/CentralConfigurationTool;component/Resources/arrow_d.png";

        /// <summary>
        /// image path
        /// </summary>
        private string imagePath = ImagePathNormal;

        #endregion -- Fields --

        #region -- Attributes --

        /// <summary>
        /// image path property
        /// </summary>
        public string ImagePath
        {
            get
            {
                return imagePath;
            }

            set
            {
                imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        #endregion -- Attributes --
    }
}
