// Stand-in: the colour-picker library that the colour dialogs name is not served; a small working replacement.
namespace EvdeVex.Common.ColorPickerManager
{
    /// <summary>
    /// 颜色对话框接口
    /// </summary>
    public interface IColorDialog
    {
        bool? ShowDialog();
    }
}
