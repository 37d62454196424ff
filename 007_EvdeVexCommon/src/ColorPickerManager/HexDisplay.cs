// Stand-in: the colour-picker library that the colour dialogs name is not served; a small working replacement.
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvdeVex.Common.ColorPickerManager
{
    /// <summary>
    /// 以 #RRGGBB 显示所选颜色；输入十六进制后按回车设置颜色
    /// </summary>
    public class HexDisplay : TextBox
    {
        private ColorSelector selector;

        public HexDisplay()
        {
            ColorSelector.Follow(this, s =>
            {
                selector = s;
                Text = string.Format("#{0:X2}{1:X2}{2:X2}", s.Color.R, s.Color.G, s.Color.B);
            });
            KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter && selector != null)
                {
                    try
                    {
                        selector.Color = (Color)ColorConverter.ConvertFromString(Text);
                    }
                    catch (System.FormatException)
                    {
                    }
                }
            };
        }
    }
}
