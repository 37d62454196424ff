using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenUnableBorder.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScreenUnableBorder : UserControl
    {
        /// <summary>
        /// ScreenUnableBorder 생성자 : XAML과 바인딩
        /// </summary>
        public ScreenUnableBorder()
        {
            // No logic beyond loading the XAML; the UnabledBorder element defines what the control
            // shows.
            InitializeComponent();
        }
    }
}
