/*
 * Board slot control that only loads its markup, with no properties or handlers of its own.
 */
using System.Windows.Controls;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public partial class NoneBoardItemControl : UserControl
    {
        public NoneBoardItemControl()
        {
            InitializeComponent();
        }
    }
}
