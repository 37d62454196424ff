using EvdeVex.Common.MVVM;
using EvdeVex.Core.Services;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// Host and port of the card channel that the learn and test dialogs send over.
    /// </summary>
    public class TCMConnectViewModel : BindableBase
    {
        private string host = string.Empty;

        private string port = string.Empty;

        private bool isConnected;

        public string Host
        {
            get { return host; }
            set { host = value; OnPropertyChanged("Host"); }
        }

        public string Port
        {
            get { return port; }
            set { port = value; OnPropertyChanged("Port"); }
        }

        /// <summary>
        /// Connects the card channel to Host:Port on first use.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (!isConnected)
                {
                    isConnected = CentralCardService.Connect_Configuration(Host, Port);
                }
                return isConnected;
            }
        }

        public virtual void Clear()
        {
            if (isConnected)
            {
                CentralCardService.Disconnect_Configuration();
                isConnected = false;
            }
        }
    }
}
