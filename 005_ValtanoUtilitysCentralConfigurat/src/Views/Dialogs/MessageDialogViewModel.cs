/*
 * Provides the bindable title and message text for MessageDialog, and each setter raises
 * OnPropertyChanged with its property name. The title defaults to a prompt string and the message
 * to empty. Init overwrites both with whatever it is given, null included.
 */
using EvdeVex.Common.MVVM;
using System.Windows;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    public class MessageDialogViewModel : BindableBase
    {
        private string titleTxt = "提示";
        public string TitleTxt
        {
            get
            {
                return titleTxt;
            }
            set
            {
                titleTxt = value;
                this.OnPropertyChanged("TitleTxt");
            }
        }

        private string message = string.Empty;
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                this.OnPropertyChanged("Message");
            }
        }

        public void Init(string title, string msg)
        {
            TitleTxt = title;

            Message = msg;
        }
    }
}
