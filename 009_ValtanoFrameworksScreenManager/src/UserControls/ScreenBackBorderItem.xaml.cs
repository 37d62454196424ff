/*
 * Loads the XAML layout of a border tile. The constructor takes a line number but only calls
 * InitializeComponent.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenBackBorderItem.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenBackBorderItem : UserControl
    {
        static ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public ScreenBackBorderItem(int lineNumber)
        {
            InitializeComponent();
        }
    }
}
