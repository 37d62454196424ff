// Stand-in: the colour-picker library that the colour dialogs name is not served; a small working replacement.
using System.Windows.Controls;

namespace EvdeVex.Common.ColorPickerManager
{
    /// <summary>
    /// 以 #RRGGBB 显示所选颜色
    /// </summary>
    public class HexDisplay : TextBox
    {
        public HexDisplay()
        {
            ColorSelector.Follow(this, s => Text = string.Format("#{0:X2}{1:X2}{2:X2}", s.Color.R, s.Color.G, s.Color.B));
        }
    }
}
