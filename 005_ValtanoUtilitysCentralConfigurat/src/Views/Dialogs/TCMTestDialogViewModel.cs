using EvdeVex.Core.Services;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// Sends a generated TCM command as raw bytes over the card channel.
    /// </summary>
    public class TCMTestDialogViewModel : TCMConnectViewModel
    {
        private string command = string.Empty;

        public string Command
        {
            get { return command; }
            set { command = value; OnPropertyChanged("Command"); }
        }

        /// <summary>
        /// The test shows no reply, so the view is not kept.
        /// </summary>
        public void Init(TCMTestDialog view)
        {
        }

        public void StartTest()
        {
            CentralCardService.SendToTest(Command);
        }
    }
}
