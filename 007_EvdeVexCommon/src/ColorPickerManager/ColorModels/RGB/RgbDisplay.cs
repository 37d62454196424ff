// Stand-in: the colour-picker library that the colour dialogs name is not served; a small working replacement.
using System.Windows.Controls;

namespace EvdeVex.Common.ColorPickerManager.ColorModels.RGB
{
    /// <summary>
    /// 显示所选颜色的 R、G、B 值
    /// </summary>
    public class RgbDisplay : TextBlock
    {
        public RgbDisplay()
        {
            ColorSelector.Follow(this, s => Text = string.Format("R {0}  G {1}  B {2}", s.Color.R, s.Color.G, s.Color.B));
        }
    }
}
