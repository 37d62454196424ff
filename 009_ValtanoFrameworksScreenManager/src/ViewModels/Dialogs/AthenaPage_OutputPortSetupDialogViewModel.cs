/*
 * Backs the output port setup dialog with a title, a loading flag and the port number. Init stores
 * the port and view, builds the title, and then hides the loading indicator at once, because no
 * service query is made.
 */
using System.Windows;
using System.Reflection;

using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class AthenaPage_OutputPortSetupDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region === 变量定义 ===
        private AthenaPage_OutputPortSetupDialog ViewDialog = null;

        private string titleTxt = string.Empty;
        private Visibility loadingVisibled = Visibility.Collapsed;
        #endregion

        #region === 构造函数 ===
        public AthenaPage_OutputPortSetupDialogViewModel()
        {
        }
        #endregion

        #region === 属性定义 ===

        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }

        private int portID = -1;
        public int PortID
        {
            get { return portID; }
            set
            {
                portID = value;
                OnPropertyChanged("PortID");
            }
        }

        #endregion

        #region === 公开函数 ===
        public void Init(AthenaPage_OutputPortSetupDialog dialog, int portID)
        {
            LoadingVisibled = Visibility.Visible;
            PortID = portID;
            ViewDialog = dialog;
            // The port is shown 1-based. Port 0 gives the Output resource, '1', then the Config
            // resource, with no space before it.
            TitleTxt = string.Format("{0}'{1}'{2}",
                Application.Current.FindResource("ScreenManager_Dialog_Output").ToString(),
                PortID + 1,
                Application.Current.FindResource("ScreenManager_Dialog_Config").ToString());

            InitViewModel();
        }
        #endregion

        #region === 内部函数 ===
        /// <summary>
        /// Only collapses the indicator that Init showed, so it is visible just while Init runs.
        /// </summary>
        private void InitViewModel()
        {
            LoadingVisibled = Visibility.Collapsed;

        }

        /// <summary>
        /// No service events are subscribed here, so there is nothing to detach.
        /// </summary>
        public void Clear()
        {
        }
        #endregion
    }
}
