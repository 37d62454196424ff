/*
 * Holds settings for one partial OSD item: a name, a starting row and column, a movement type and
 * direction, a step, and an image description with its size. Changing DirectionType or Direction
 * recomputes StartRowVisible and StartColVisible from both values, so the view shows only the
 * start fields that apply. Every setter stores its value and calls OnPropertyChanged without any
 * validation.
 */
using System.Windows;
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.Models
{
    public class OSDTextItem : BindableBase
    {
        /// <summary>
        /// ID starts at -1 and Name empty until assigned.
        /// </summary>
        private int id = -1;
        private string name = string.Empty;
        /// <summary>
        /// Start row and start column both default to 100. Both visibility flags start Collapsed
        /// and are recomputed only when DirectionType or Direction is assigned.
        /// </summary>
        private int startRow = 100;
        private int startCol = 100;
        private Visibility startColVisible = Visibility.Collapsed;
        private Visibility startRowVisible = Visibility.Collapsed;
        private int directionType = default(int);
        private int direction = default(int);
        /// <summary>
        /// Step starts at 1, the low end of its documented range.
        /// </summary>
        private int step = 1;
        /// <summary>
        /// The image description starts null rather than empty, and both pixel sizes start at 0.
        /// </summary>
        private string imageDescribe = default(string);
        private int pixelWidth = default(int);
        private int pixelHeight = default(int);

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.OnPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 局部OSD名称 
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public int StartRow
        {
            get
            {
                return this.startRow;
            }
            set
            {
                // StartRow and StartCol keep their values while hidden; visibility affects only
                // the display flags.
                this.startRow = value;
                this.OnPropertyChanged("StartRow");

            }
        }

        public int StartCol
        {
            get
            {
                return this.startCol;
            }
            set
            {
                this.startCol = value;
                this.OnPropertyChanged("StartCol");
            }
        }

        public Visibility StartColVisible
        {
            get
            {
                return startColVisible;
            }
            set
            {
                startColVisible = value;
                this.OnPropertyChanged("StartColVisible");
            }
        }

        public Visibility StartRowVisible
        {
            get { return startRowVisible; }
            set
            {
                startRowVisible = value;
                this.OnPropertyChanged("StartRowVisible");
            }
        }

        /// <summary>
        /// 移动方向  0：左右+上下 1：左右  2：上下
        /// </summary>
        public int DirectionType
        {
            get { return this.directionType; }
            set
            {
                this.directionType = value;
                OnPropertyChanged("DirectionType");
                // Type 0 shows both fields. For any other type, the choice is made from the
                // direction field, not from directionType. Example: DirectionType 2 with Direction
                // 3 collapses the row field and shows the column field, while DirectionType 2 with
                // Direction 0 shows only the row field.
                if (directionType == 0)
                {
                    StartRowVisible = Visibility.Visible;
                    StartColVisible = Visibility.Visible;
                }
                else if (direction == 0 || direction == 1)
                {
                    StartRowVisible = Visibility.Visible;
                    StartColVisible = Visibility.Collapsed;
                }
                else
                {
                    StartRowVisible = Visibility.Collapsed;
                    StartColVisible = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// 移动方向
        /// </summary>
        public int Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
                OnPropertyChanged("Direction");
                // Type 0 moves both ways, so both start fields are shown whatever Direction is;
                // otherwise Direction 0 or 1 shows only the row field.
                if (directionType == 0)
                {
                    StartRowVisible = Visibility.Visible;
                    StartColVisible = Visibility.Visible;
                }
                else if (direction == 0 || direction == 1)
                {
                    StartRowVisible = Visibility.Visible;
                    StartColVisible = Visibility.Collapsed;
                }
                else
                {
                    StartRowVisible = Visibility.Collapsed;
                    StartColVisible = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// 步长 1 - 8
        /// </summary>
        public int Step
        {
            get { return this.step; }
            set
            {
                // No clamping happens here, so values outside 1 to 8 are stored as given.
                this.step = value;
                OnPropertyChanged("Step");
            }
        }
        /// <summary>
        /// 图片名称
        /// </summary>
        public string ImageDescribe
        {
            get { return this.imageDescribe; }
            set
            {
                this.imageDescribe = value;
                OnPropertyChanged("ImageDescribe");
            }
        }
        /// <summary>
        /// 图片宽度
        /// </summary>
        public int PixelWidth
        {
            get { return this.pixelWidth; }
            set
            {
                // Width and height are stored independently; nothing here ties them to
                // ImageDescribe or to each other.
                this.pixelWidth = value;
                OnPropertyChanged("PixelWidth");
            }
        }

        /// <summary>
        /// 图片高度
        /// </summary>
        public int PixelHeight
        {
            get { return this.pixelHeight; }
            set
            {
                this.pixelHeight = value;
                OnPropertyChanged("PixelHeight");
            }
        }
    }
}
