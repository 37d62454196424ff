/*
 * WPF user control code-behind with no logic of its own beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;


namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// NoneBoardItemControl2.xaml 的交互逻辑
    /// </summary>
    public partial class NoneBoardItemControl2 : UserControl
    {
        public NoneBoardItemControl2()
        {
            // Creates the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
