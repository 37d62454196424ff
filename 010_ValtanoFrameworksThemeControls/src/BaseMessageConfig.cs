using System;
using System.Windows;

namespace Valtano.Frameworks.Theme.Controls
{
    /// <summary>
    /// 消息框配置
    /// </summary>
    public class BaseMessageConfig
    {
        public string TitleText { get; set; }

        public string ContentText { get; set; }

        public MessageIconType MessageIconType { get; set; }

        public MessageType MessageType { get; set; }

        /// <summary>
        /// 消息框关闭后以结果回调
        /// </summary>
        public Action<MessageResult> HandlerCallback { get; set; }

        /// <summary>
        /// 消息框的所有者窗口
        /// </summary>
        public Window InCustomDialog { get; set; }
    }
}
