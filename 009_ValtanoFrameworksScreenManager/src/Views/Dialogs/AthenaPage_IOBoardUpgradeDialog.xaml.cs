/*
 * A dialog that lets the user pick a .bit file and start an upgrade for one slot. All work is
 * delegated to a view model that is bound as the DataContext. The view model is cleared on every
 * way the window can close.
 */
using System.Windows;
using Microsoft.Win32;

using System.Security.Cryptography;

using System.Windows.Controls;

using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// AthenaPage_IOBoardUpgradeDialog.xaml 的互動邏輯
    /// </summary>
    public partial class AthenaPage_IOBoardUpgradeDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private AthenaPage_IOBoardUpgradeDialogViewModel viewModel = new AthenaPage_IOBoardUpgradeDialogViewModel();

        public AthenaPage_IOBoardUpgradeDialog(int slotID, int type)
        {
            InitializeComponent();
            // Init receives this dialog plus the slot ID and type before DataContext is assigned,
            // so bindings attach to a model that is already initialised.
            viewModel.Init(this, slotID, type);

            DataContext = viewModel;
        }

        /// <summary>
        /// OK only calls Upgrade. This handler neither sets DialogResult nor closes the window.
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Upgrade();
        }

        public void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();

            DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            viewModel.Clear();

            DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Clear also runs here, so closing through Cancel or the close button clears the view
        /// model a second time once Close raises this event.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            viewModel.Clear();
            base.OnClosed(e);
        }

        /// <summary>
        /// The title comes from the ScreenManager_Error application resource. The Yes/No result of
        /// the box is discarded.
        /// </summary>
        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.YesNo
            });
        }

        private void browse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            openFileDialog.InitialDirectory = "C:\\";
            openFileDialog.Filter = "bit files (*.bit)|*.bit";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            // The view model receives the chosen path only when the user confirms. Cancelling the
            // picker leaves it unchanged.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                viewModel.OpenFile(openFileDialog.FileName);
            }
        }
    }
}
