/*
 * Carries the title, text, icon and button set that BaseMessageBox reads once, in its constructor.
 */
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
    }
}
