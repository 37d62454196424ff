/*
 * Code-behind for a WPF user control whose content comes wholly from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// NoneBoardItemControl4.xaml 的交互逻辑
    /// </summary>
    public partial class NoneBoardItemControl4 : UserControl
    {
        public NoneBoardItemControl4()
        {
            // Builds the visual tree that the paired XAML file declares.
            InitializeComponent();
        }
    }
}
