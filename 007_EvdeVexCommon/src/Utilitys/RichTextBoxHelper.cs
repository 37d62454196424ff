/*
 * Sets one formatting property on the text currently selected in the box; a null box is ignored.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// 将格式应用到 RichTextBox 的当前选择
    /// </summary>
    public static class RichTextBoxHelper
    {
        public static void ApplyToSelection(RichTextBox richTextBox, DependencyProperty property, object value)
        {
            if (richTextBox != null)
            {
                richTextBox.Selection.ApplyPropertyValue(property, value);
            }
        }
    }
}
