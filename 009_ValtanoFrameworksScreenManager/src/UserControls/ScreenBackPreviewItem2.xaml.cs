using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Datas;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenBackPreviewItem2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScreenBackPreviewItem2 : UserControl
    {
        /// <summary>
        /// One logger is shared by all instances; the declaring type resolves to
        /// ScreenBackPreviewItem2, so its entries are tagged with this class.
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// ScreenBackPreviewItem2 생성자 : XAML과 바인딩
        /// </summary>
        public ScreenBackPreviewItem2()
        {
            InitializeComponent();
        }
    }
}
