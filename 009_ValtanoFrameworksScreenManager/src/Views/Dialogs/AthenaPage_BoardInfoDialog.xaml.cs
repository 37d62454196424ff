/*
 * Shows a board information dialog: the constructor passes the board info, a type and a slot ID to
 * a view model and makes it the binding source. OK sets DialogResult to true, while Cancel and the
 * window's close button set it to false. Each of these runs the base close handling and then
 * closes the window. Another button opens a modal upgrade dialog for the same slot.
 */
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using Valtano.Frameworks.Theme.Controls;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// AthenaPage_BoardInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AthenaPage_BoardInfoDialog : BaseDialog
    {
        ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        AthenaPage_BoardInfoDialogViewModel viewModel = new AthenaPage_BoardInfoDialogViewModel();

        public AthenaPage_BoardInfoDialog( AthenaII_Info info, int type, int slotID)
        {
            InitializeComponent();


            // Initialized before becoming the DataContext, so bindings first read the values Init
            // sets.
            viewModel.Init(info,type,slotID);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before closing so the caller's ShowDialog returns true.
            DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Overridden so closing from the title bar reports false, the same as Cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
           
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The slot is read back from the view model, which received it in Init; the dialog is
            // owned by the main window and kept off the taskbar.
            var dialog = new AthenaPage_IOBoardUpgradeDialog(viewModel.SlotID, 1)
            {
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false
            };
            dialog.ShowDialog();
        }
    }
}
