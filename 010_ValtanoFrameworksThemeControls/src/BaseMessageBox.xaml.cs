/*
 * Builds a modal message box from a BaseMessageConfig and returns the button that closed it. Show
 * constructs the box, blocks in ShowDialog, then reads the result that ResultButton_Click stored
 * from the clicked button's Tag. Closing any other way leaves MessageResult.None. The constructor
 * picks the icon glyph and the visible buttons from the config.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Frameworks.Theme.Controls
{
    /// <summary>
    /// 模态消息框：标题、图标、文字，以及 MessageType 对应的按钮
    /// </summary>
    public partial class BaseMessageBox : BaseDialog
    {
        private MessageResult result = MessageResult.None;

        private BaseMessageBox(BaseMessageConfig config)
        {
            InitializeComponent();
            TitleText = config.TitleText;
            ContentTxt.Text = config.ContentText;
            switch (config.MessageIconType)
            {
                case MessageIconType.Warning: IconTxt.Text = "!"; break;
                case MessageIconType.Error: IconTxt.Text = "×"; break;
                case MessageIconType.Question: IconTxt.Text = "?"; break;
                default: IconTxt.Text = "i"; break;
            }
            // Example: OKCancel shows OK and Cancel, and YesNo shows only Yes and No. OnlyText
            // hides the whole button panel, so such a box always returns None.
            OKBtn.Visibility = config.MessageType == MessageType.OK || config.MessageType == MessageType.OKCancel ? Visibility.Visible : Visibility.Collapsed;
            CancelBtn.Visibility = config.MessageType == MessageType.OKCancel ? Visibility.Visible : Visibility.Collapsed;
            YesBtn.Visibility = NoBtn.Visibility = config.MessageType == MessageType.YesNo ? Visibility.Visible : Visibility.Collapsed;
            buttonPanel.Visibility = config.MessageType == MessageType.OnlyText ? Visibility.Collapsed : Visibility.Visible;

            // WPF refuses an Owner that has never been shown, so a missing or hidden main window
            // falls back to centring the box on screen.
            Window owner = Application.Current != null ? Application.Current.MainWindow : null;
            if (owner != null && owner.IsVisible)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// 显示消息框，关闭后返回按下的按钮
        /// </summary>
        public static MessageResult Show(BaseMessageConfig config)
        {
            BaseMessageBox box = new BaseMessageBox(config);
            box.ShowDialog();
            return box.result;
        }

        private void ResultButton_Click(object sender, RoutedEventArgs e)
        {
            // The cast assumes each result button's Tag holds a MessageResult; Show reads the
            // stored value once ShowDialog returns.
            result = (MessageResult)((Button)sender).Tag;
            Close();
        }

        protected override void CloseButtonEvent()
        {
            base.CloseButtonEvent();
            Close();
        }
    }
}
