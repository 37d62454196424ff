/*
 * Shows one editable name cell on a ScreenWall grid. The constructor numbers the cell row by row,
 * using the V-mode width when the wall enables it. It shows either the given name or the one-based
 * number. The context menu asks the wall to rename this logical ID, and the wall then calls
 * UpdateLogicalName, which only the matching cell applies.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenBackItemName.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenBackItemName : UserControl
    {
        static ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private ScreenWall ParentWall;
        private int RowNumber;
        private int ColumnNumber;

        ScreenBackItemNameViewModel viewModel = new ScreenBackItemNameViewModel();

        private ScreenBackItemName()
        {
            InitializeComponent();
        }

        public ScreenBackItemName(ScreenWall parentWall, int rowNum, int colNum, string name)
        {
            this.ParentWall = parentWall;
            this.RowNumber = rowNum;
            this.ColumnNumber = colNum;
            InitializeComponent();

            // When V mode is on, the row width comes from HorizontalVNumber, so IDs follow that
            // grid's width.
            int horNum = parentWall.HorizontalNumber;
            if (parentWall.VModeEnable)
            {
                horNum = parentWall.HorizontalVNumber;
            }

            // The ID is zero-based. For example, with a width of 3, row 2 and column 1 give 7,
            // which displays as "8" when no name is given.
            viewModel.ID = rowNum * horNum + colNum;
            if (string.IsNullOrEmpty(name))
            {
                viewModel.NumText = (viewModel.ID + 1).ToString();
            }
            else
            {
                viewModel.NumText = name;
            }
            this.DataContext = viewModel;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Sends this cell's ID and its current text to the wall.
            ParentWall.ModifyLogicalName(viewModel.ID, viewModel.NumText);
        }

        /// <summary>
        /// Safe to call on every cell, because only the cell whose ID matches changes its text.
        /// </summary>
        public void UpdateLogicalName(int logicalID, string name)
        {
            if (viewModel.ID == logicalID)
            {
                viewModel.NumText = name;
            }
        }
    }
}
