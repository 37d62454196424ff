/*
 * Shows a larger preview of one signal list item. The dialog builds a view model from the item and
 * binds to it; the view model keeps the item and builds a title that puts the channel number
 * between two localized strings. Cancel and the window's close button both run the base close
 * handling and then close the window. OK does nothing, and no DialogResult is set, so callers get
 * no answer from this dialog.
 */
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.Theme.Controls;
using System;
using System.Windows;
using System.Reflection;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_BigPreviewDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_BigPreviewDialog : BaseDialog
    {
        ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        ScreenPage_BigPreviewDialogViewModel viewModel = new ScreenPage_BigPreviewDialogViewModel();

        public ScreenPage_BigPreviewDialog(SignalListItem item)
        {
            InitializeComponent();

            viewModel.Init(item);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            base.CloseButtonEvent();
            this.Close();
            
            
        }

        protected override void CloseButtonEvent()
        {
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
           
        }
    }


    public class ScreenPage_BigPreviewDialogViewModel : BindableBase
    {
        private string titleTxt = string.Empty;
        /// <summary>
        /// Holds the item's zero-based ID; -1 until Init runs.
        /// </summary>
        private int ChannelID = -1;
        private SignalListItem signalItem;

        public string TitleTxt
        {
            get { return titleTxt; }
            set { titleTxt = value; OnPropertyChanged("TitleTxt"); }

        }

        public SignalListItem SignalItem
        {
            get { return signalItem; }
            set { signalItem = value; OnPropertyChanged("SignalItem"); }
        }

        public void Init(SignalListItem item)
        {
            // SignalItem raises its change notice first; a null item would throw at item.ID after
            // this assignment.
            SignalItem = item;

            ChannelID = item.ID;
            // The ID is shown one-based: ID 0 becomes "<resource1> 1 <resource2>". FindResource
            // throws if either resource key is not found.
            this.TitleTxt = string.Format("{0} {1} {2}", ((System.Windows.Application)System.Windows.Application.Current).FindResource("ScreenManager_Dialog_ChannelPreview1").ToString(), (ChannelID + 1).ToString(), ((System.Windows.Application)System.Windows.Application.Current).FindResource("ScreenManager_Dialog_ChannelPreview2").ToString());
        }
    }
}
