/*
 * Holds the bindable state of the uninstall window: whether to delete data files, progress percent
 * and text, a result message with its color name, and which of three panels shows. Each setter
 * stores its value, then calls OnPropertyChanged with the property's name as a string. Setting
 * State chooses the panels: each of its three cases makes exactly one Visibility property Visible
 * and collapses the other two, and each assignment raises its own notification.
 */
using Valtano.Installer.ApolloProAppUninstall.Common;
using EvdeVex.Common.MVVM;
using System.Windows;

namespace Valtano.Installer.ApolloProAppUninstall.ViewModels
{
    public class UIMainViewModel : BindableBase
    {
        /// <summary>
        /// delete applioation flag
        /// </summary>
        private bool isDeleteFile = true;

        /// <summary>
        /// Installation progress 
        /// </summary>
        private int progressValue = 0;

        /// <summary>
        /// Installation progresser's message
        /// </summary>
        private string progressInfo = "Initializing uninstall program...";

        /// <summary>
        /// All three Visibility fields start Collapsed, so no panel shows until State is first set
        /// to one of its handled values.
        /// </summary>
        private Visibility progressInfoVisible = Visibility.Collapsed;

        private Visibility progressVisible = Visibility.Collapsed;

        private Visibility progressFinishVisible = Visibility.Collapsed;

        /// <summary>
        /// Starts empty, so the result area has no text until a caller sets InstallInfoMessage.
        /// </summary>
        private string installInfoMessage = string.Empty;

        /// <summary> 
        /// Installation information color
        /// </summary>
        private string infoMessageColor = "Green";

        /// <summary>
        /// Starts at the enum's default without passing through the State setter, so the
        /// visibilities stay Collapsed even if that default is PrepareState.
        /// </summary>
        private InstallState state;

        /// <summary>
        /// Delete program files
        /// </summary>
        public bool IsDeleteFile
        {
            get => isDeleteFile;
            set
            {
                isDeleteFile = value;
                // The string must match the property name exactly, or the bound control keeps its
                // old value.
                OnPropertyChanged("IsDeleteFile");
            }
        }

        /// <summary>
        /// Installation progress 
        /// </summary>
        public int ProgressValue
        {
            get => progressValue;
            set
            {
                // Stored as given with no clamping; ProgramUninstaller reports values from 10 up
                // to 100.
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        /// <summary> 
        /// Installation progresser's message
        /// </summary>
        public string ProgressInfo
        {
            get => progressInfo;
            set
            {
                progressInfo = value;
                OnPropertyChanged("ProgressInfo");
            }
        }

        public Visibility ProgressInfoVisible
        {
            get => progressInfoVisible;
            set
            {
                progressInfoVisible = value;
                OnPropertyChanged("ProgressInfoVisible");
            }
        }

        public Visibility ProgressVisible
        {
            get => progressVisible;
            set
            {
                progressVisible = value;
                OnPropertyChanged("ProgressVisible");
            }
        }

        public Visibility ProgressFinishVisible
        {
            get => progressFinishVisible;
            set
            {
                progressFinishVisible = value;
                OnPropertyChanged("ProgressFinishVisible");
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

        public InstallState State
        {
            get => state;
            set
            {
                // Stores and notifies first, so listeners on State hear of the change before the
                // three Visibility notifications that follow.
                state = value;
                OnPropertyChanged("State");
                // A value outside these cases is still stored but leaves the visibilities as they
                // were; after FinishState, for example, ProgressFinishVisible would stay Visible.
                switch (state)
                {
                    case InstallState.PrepareState:
                        ProgressInfoVisible = Visibility.Visible;
                        ProgressVisible = Visibility.Collapsed;
                        ProgressFinishVisible = Visibility.Collapsed;
                        break;
                    case InstallState.InstallState:
                        ProgressInfoVisible = Visibility.Collapsed;
                        ProgressVisible = Visibility.Visible;
                        ProgressFinishVisible = Visibility.Collapsed;
                        break;
                    case InstallState.FinishState:
                        ProgressInfoVisible = Visibility.Collapsed;
                        ProgressVisible = Visibility.Collapsed;
                        ProgressFinishVisible = Visibility.Visible;
                        break;
                }
            }
        }
    }
}
