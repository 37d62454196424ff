/*
 * Asks the user for a signal group name, starting from an existing name with its spaces removed.
 * The view model holds the title and the name with change notification. OK copies the name into
 * the public GroupName only when the name box has no validation error; otherwise the click does
 * nothing. Cancel and the close button set DialogResult false.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs {
    /// <summary>
    /// Binding source for the dialog; Init keeps a reference back to the owning view.
    /// </summary>
    public class ScreenPage_NewSignalGroupDialogViewModel : EvdeVex.Common.MVVM.BindableBase {
        private ScreenPage_NewSignalGroupDialog DialogView;
        private string titleTxt = string.Empty;
        /// <summary>
        /// Default name, replaced by the constructor's value before the dialog is shown.
        /// </summary>
        private string name = "new";
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public ScreenPage_NewSignalGroupDialogViewModel() {
        }


        public string TitleTxt {
            get { return titleTxt; }
            set {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        public string Name {
            get { return name; }
            set {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public void Clear() {
        }

        public void Init(ScreenPage_NewSignalGroupDialog view) {
            DialogView = view;
        }
    }

    public partial class ScreenPage_NewSignalGroupDialog : BaseDialog
    {
        ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private ScreenPage_NewSignalGroupDialogViewModel viewModel = new ScreenPage_NewSignalGroupDialogViewModel();
        /// <summary>
        /// Result read by the caller; it stays empty unless OK is accepted.
        /// </summary>
        public string GroupName = string.Empty;
        public ScreenPage_NewSignalGroupDialog(string name,string orgGroupName)
        {
            this.TitleText = name;
            InitializeComponent();
            viewModel.Init(this);
            // Removes every space, e.g. "Group A" becomes "GroupA"; orgGroupName must not be null
            // or Replace throws.
            orgGroupName = orgGroupName.Replace(" ","");
            viewModel.Name = orgGroupName;
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e) {
            // Releases any mouse capture held by this window before it closes.
            ReleaseMouseCapture();
            // With a validation error, OK neither closes the dialog nor shows a message.
            if (!Validation.GetHasError(nameTxt)) {
                GroupName = viewModel.Name;
                DialogResult = true;
                base.CloseButtonEvent();
                Close();
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            base.CloseButtonEvent();
            Close();
        }

        protected override void CloseButtonEvent() {
            DialogResult = false;
            base.CloseButtonEvent();
            Close();
        }

        protected override void OnClosed(EventArgs e) {
            base.OnClosed(e);
        }

        /// <summary>
        /// Shows a warning box titled with the ScreenManager_Error resource and the given text.
        /// </summary>
        public void ShowMessageDialog(string message) {
            BaseMessageBox.Show(new BaseMessageConfig() {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Warning,
                MessageType = MessageType.OK
            });
        }
    }
}
