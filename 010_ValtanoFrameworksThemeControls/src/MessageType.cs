namespace Valtano.Frameworks.Theme.Controls
{
    /// <summary>
    /// 消息框按钮类型
    /// </summary>
    public enum MessageType
    {
        /// <summary>确定</summary>
        OK,
        /// <summary>确定、取消</summary>
        OKCancel,
        /// <summary>是、否</summary>
        YesNo,
        /// <summary>只显示文字，没有按钮</summary>
        OnlyText
    }

    /// <summary>
    /// 消息框图标类型
    /// </summary>
    public enum MessageIconType
    {
        Info,
        Warning,
        Error,
        Question
    }

    /// <summary>
    /// 消息框结果；None 表示用标题栏关闭
    /// </summary>
    public enum MessageResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
