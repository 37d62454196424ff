/*
 * Selects which of three colours a colour button edits.
 */
namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 颜色按钮的用途：文字颜色、背景颜色、高亮颜色
    /// </summary>
    public enum ColorPickerType
    {
        TextColorPicker,
        BackColorPicker,
        HighlightColorPicker
    }
}
