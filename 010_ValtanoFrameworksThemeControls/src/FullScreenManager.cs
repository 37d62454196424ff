/*
 * Caps a window's maximum size at the primary screen's work area, read at call time, so maximizing
 * leaves the taskbar uncovered.
 */
using System.Windows;

namespace Valtano.Frameworks.Theme.Controls
{
    /// <summary>
    /// 无边框窗口最大化时会盖住任务栏：把窗口限制在工作区内
    /// </summary>
    public static class FullScreenManager
    {
        public static void RepairWpfWindowFullScreenBehavior(Window window)
        {
            window.MaxWidth = SystemParameters.WorkArea.Width;
            window.MaxHeight = SystemParameters.WorkArea.Height;
        }
    }
}
