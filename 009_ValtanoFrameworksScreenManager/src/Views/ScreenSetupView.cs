using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.Views
{
    /// <summary>
    /// 屏幕设置区域（ScreenSetupRegion）的视图；该区域的内容在本模块中没有其他定义，为空白页面
    /// </summary>
    [Export(typeof(ScreenSetupView))]
    public class ScreenSetupView : UserControl
    {
    }
}
