/*
 * Holds the install window's bound values: a path, two shortcut choices, the current page, and the
 * progress and result texts. Each setter stores the value and raises a change notification under
 * the property's name so the bindings refresh.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Installer.ApolloProAppInstall.ViewModels
{
    /// <summary>
    /// Bound state of the install window; State selects the page the window shows.
    /// </summary>
    public class UIMainViewModel : BindableBase
    {
        /// <summary>
        /// Starts empty.
        /// </summary>
        private string filePath = string.Empty;

        /// <summary>
        /// Both shortcut options start checked, so both are chosen unless the user clears them.
        /// </summary>
        private bool isDesktop = true;

        private bool isMenuStart = true;

        /// <summary>
        /// Unset, it holds PrepareState, the enum's first member (value 0), so the options page
        /// shows first.
        /// </summary>
        private InstallState state;

        private int progressValue = 0;

        private string progressInfo = string.Empty;

        private string installInfoMessage = string.Empty;

        /// <summary>
        /// Holds a color name as text, starting at Green.
        /// </summary>
        private string infoMessageColor = "Green";

        public string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                // The notification name is a string literal; if the property is renamed and this
                // string is not, the bindings stop refreshing.
                OnPropertyChanged("FilePath");
            }
        }

        public bool IsDesktop
        {
            get => isDesktop;
            set
            {
                isDesktop = value;
                OnPropertyChanged("IsDesktop");
            }
        }

        public bool IsMenuStart
        {
            get => isMenuStart;
            set
            {
                isMenuStart = value;
                OnPropertyChanged("IsMenuStart");
            }
        }

        public InstallState State
        {
            get => state;
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }

        public int ProgressValue
        {
            get => progressValue;
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        public string ProgressInfo
        {
            get => progressInfo;
            set
            {
                progressInfo = value;
                OnPropertyChanged("ProgressInfo");
            }
        }

        public string InstallInfoMessage
        {
            get => installInfoMessage;
            set
            {
                installInfoMessage = value;
                OnPropertyChanged("InstallInfoMessage");
            }
        }

        public string InfoMessageColor
        {
            get => infoMessageColor;
            set
            {
                infoMessageColor = value;
                OnPropertyChanged("InfoMessageColor");
            }
        }
    }
}
