using EvdeVex.Core.Services;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// Sends a generated TCM command as raw bytes over the card channel.
    /// </summary>
    public class TCMTestDialogViewModel : TCMConnectViewModel
    {
        private TCMTestDialog view;

        private string command = string.Empty;

        public string Command
        {
            get { return command; }
            set { command = value; OnPropertyChanged("Command"); }
        }

        public void Init(TCMTestDialog view)
        {
            this.view = view;
        }

        public void StartTest()
        {
            CentralCardService.SendToTest(Command);
        }
    }
}
