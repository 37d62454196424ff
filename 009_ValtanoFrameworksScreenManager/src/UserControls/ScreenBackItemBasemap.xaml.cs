/*
 * Shows a numbered cell in a basemap wall grid. The constructor stores the cell's row and column,
 * numbers the cell row by row using the parent's HorizontalNumber, and binds the view model.
 * SetSelected switches the bound border colour to mark wireframe selection.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenBackItemBasemap.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenBackItemBasemap : UserControl
    {
        static ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private ScreenWallBasemap ParentWall;
        public int RowNumber;
        public int ColumnNumber;

        ScreenBackItemBasemapViewModel viewModel = new ScreenBackItemBasemapViewModel();

        /// <summary>
        /// Leaves ParentWall null and NumText empty.
        /// </summary>
        private ScreenBackItemBasemap()
        {
            InitializeComponent();
        }

        public ScreenBackItemBasemap(ScreenWallBasemap parentWall, int rowNum, int colNum)
        {
            ParentWall = parentWall;
            RowNumber = rowNum;
            ColumnNumber = colNum;
            InitializeComponent();
            // Numbers are one-based, counted row by row. For example, with HorizontalNumber 4, row
            // 1 and column 2 give 1*4+2+1 = 7. parentWall is dereferenced here, so it must not be
            // null.
            viewModel.NumText = (rowNum * parentWall.HorizontalNumber + colNum + 1).ToString();
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 设置线框模式选中
        /// </summary>
        /// <param name="isSelected"></param>
        public void SetSelected(bool isSelected)
        {
            if (isSelected)
            {
                // A highlight colour string is set when the cell is selected. Clearing the
                // selection returns it to "Transparent".
                viewModel.DropEnterBorderColor = "#5FFFFFFF";
            }
            else
            {
                viewModel.DropEnterBorderColor = "Transparent";
            }
        }
    }
}
