/*
 * Holds the bindable state of one background cell: its grid ID, its label text, which split marker
 * is visible, and the border used while a signal is dragged over it. Every setter stores the value
 * and raises a change notification under the property's name.
 */
using EvdeVex.Common.MVVM;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public class ScreenBackItemViewModel : BindableBase
    {
        /// <summary>
        /// Stays -1 until the owning control's constructor assigns row times column count plus
        /// column.
        /// </summary>
        int id = -1;
        public int ID {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }
        string numText = string.Empty;
        public string NumText {
            get { return numText; }
            set
            {
                numText = value;
                OnPropertyChanged("NumText");
            }
        }

        /// <summary>
        /// 在电视墙AthenaII显示模式是2窗口时显示
        /// </summary>
        Visibility twoSplitVisible = Visibility.Collapsed;
        public Visibility TwoSplitVisible {
            get { return twoSplitVisible; }
            set
            {
                twoSplitVisible = value;
                OnPropertyChanged("TwoSplitVisible");
            }
        }
        /// <summary>
        /// 在电视墙AthenaII显示模式是3窗口时显示
        /// </summary>
        private Visibility threeSplitVisible;
        /// <summary>
        /// Has no initializer, so it starts as Visibility.Visible, the enum's default value. The
        /// four-split marker does the same, while the two-split marker starts collapsed.
        /// UpdateSplitCount sets all three together.
        /// </summary>
        public Visibility ThreeSplitVisible
        {
            get { return threeSplitVisible; }
            set
            {
                threeSplitVisible = value;
                OnPropertyChanged("ThreeSplitVisible");
            }
        }
        /// <summary>
        /// 在电视墙AthenaII显示模式是4窗口时显示
        /// </summary>
        private Visibility fourSplitVisible;
        public Visibility FourSplitVisible
        {
            get { return fourSplitVisible; }
            set
            {
                fourSplitVisible = value;
                OnPropertyChanged("FourSplitVisible");
            }
        }

        /// <summary>
        /// 拖入信号时边框的颜色
        /// </summary>
        string dropEnterBorderColor = "#FF0768C9";
        /// <summary>
        /// Colour and thickness are bound as strings; the drag handlers switch between these
        /// initial values and the highlight values.
        /// </summary>
        public string DropEnterBorderColor
        {
            get { return dropEnterBorderColor; }
            set
            {
                 dropEnterBorderColor = value;
                OnPropertyChanged("DropEnterBorderColor");
            }
        }

        string dropEnterBorderThickness = "1";
        public string DropEnterBorderThickness
        {
            get { return dropEnterBorderThickness; }
            set
            {
                 dropEnterBorderThickness = value;
                OnPropertyChanged("DropEnterBorderThickness");
            }
        }
    }
}
