using System;
using EvdeVex.Core.Services;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// Learns an infrared code on a TCM port and shows it in the dialog as dash-separated hex, the
    /// form the infrared command builder reads.
    /// </summary>
    public class TCMLearnDialogViewModel : TCMConnectViewModel
    {
        private TCMLearnDialog view;

        /// <summary>
        /// The TCM port that learns the code.
        /// </summary>
        public int Tcm_port;

        public void Init(TCMLearnDialog view)
        {
            this.view = view;
            CentralCardService.CentralServiceLearnFinishedEvent += CentralCardService_LearnFinished;
        }

        public void StartLearn()
        {
            CentralCardService.SendToLearn(Tcm_port, 0);
        }

        public override void Clear()
        {
            CentralCardService.CentralServiceLearnFinishedEvent -= CentralCardService_LearnFinished;
            base.Clear();
        }

        private void CentralCardService_LearnFinished(bool isSuccess, byte[] content)
        {
            // The reply comes on the network thread; the dialog is updated on its own.
            view.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (isSuccess)
                {
                    view.Command = BitConverter.ToString(content);
                    view.ShowCommand();
                }
                else
                {
                    view.ShowDialog("学习失败！");
                }
            }));
        }
    }
}
