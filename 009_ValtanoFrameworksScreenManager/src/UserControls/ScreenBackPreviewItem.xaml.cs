/*
 * A numbered cell for a preview grid. The public constructor takes a zero-based logical number and
 * binds a view model whose NumText shows it one-based, so logical number 0 displays as 1. The
 * control has no drag-and-drop handling, no parent wall and no mapping state.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenBackPreviewItem.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenBackPreviewItem : UserControl
    {
        /// <summary>
        /// 日志器.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ScreenBackPreivewItemViewModel viewModel = new ScreenBackPreivewItemViewModel();

        private int LogicalNumber = 0;

        private ScreenBackPreviewItem()
        {
            this.InitializeComponent();
        }

        public ScreenBackPreviewItem(int logicalNumber)
        {
            this.LogicalNumber = logicalNumber;
            this.InitializeComponent();
            this.viewModel.NumText = logicalNumber + 1;
            this.DataContext = this.viewModel;
        }
    }

    /// <summary>
    /// NumText raises PropertyChanged so a bound label follows any later change to the number.
    /// </summary>
    public class ScreenBackPreivewItemViewModel : BindableBase
    {

        private int numText;
        /// <summary>
        /// 序号属性.
        /// </summary>
        public int NumText
        {
            get
            {
                return this.numText;
            }
            set
            {
                this.numText = value;
                this.OnPropertyChanged("NumText");
            }
        }
    }
}
