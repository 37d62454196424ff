/*
 * Turns a MessageInfo into the text and icon path that a message view binds to. Init picks one of
 * three pack-URI image resources based on the message type and copies the message text.
 */
using System;
using System.Reflection;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;

namespace Valtano.Applications.ApolloPro.ViewModels
{
    /// <summary>
    /// 消息视图ViewModel
    /// </summary>
    public class MessageInfoPageViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Relative pack URIs that name resource files inside the ApolloPro assembly.
        /// </summary>
        private const string InfoPath = "/ApolloPro;component/Resources/message_info.png";
        private const string WarnPath = "/ApolloPro;component/Resources/message_warn.png";
        private const string ErrorPath = "/ApolloPro;component/Resources/message_error.png";

        private string message = string.Empty;
        private string icon = InfoPath;

        public MessageInfoPageViewModel()
        {
        }

        public void Init(MessageInfo info)
        {
            // A type other than the three listed leaves Icon at its previous value, which is
            // InfoPath on a fresh instance, and info must not be null.
            switch (info.Type)
            {
                case MessageInfoType.Info:
                    this.Icon = InfoPath;
                    break;
                case MessageInfoType.Warn:
                    this.Icon = WarnPath;
                    break;
                case MessageInfoType.Error:
                    this.Icon = ErrorPath;
                    break;
            }
            // The text is copied for every type, including unlisted ones.
            this.Message = info.Message;
        }

        #region 属性
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
                this.OnPropertyChanged("Message");
            }
        }

        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
                this.OnPropertyChanged("Icon");
            }
        }
        #endregion
    }
}
