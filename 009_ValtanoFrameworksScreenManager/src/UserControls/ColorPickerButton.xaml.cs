/*
 * A user control that shows a color drop-down with one of three action buttons, using its own
 * ColorPickerButtonViewModel as DataContext. On the first Loaded it picks the visible button from
 * ColorButtonType and passes the non-empty ColorOne to ColorFour values, plus SelectedColor, to
 * the view model's Init. A combo selection copies the matching color property into the view model
 * and raises SelectedColorChangedEvent with it. Button clicks are passed on through
 * ButtonClickedEvent, and hovering shows a one-pixel border on root.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ColorPickerButton.xaml 的交互逻辑
    /// </summary>
    public partial class ColorPickerButton : UserControl
    {
        /// <summary>
        /// Colors are plain strings passed to the view model unchanged; the empty-string default
        /// means the slot is skipped when UserControl_Loaded builds the color list.
        /// </summary>
        public static readonly DependencyProperty ColorOneProperty =
           DependencyProperty.Register("ColorOne", typeof(string), typeof(ColorPickerButton),
           new FrameworkPropertyMetadata(string.Empty, OnColorPropertyChanged));

        public static readonly DependencyProperty ColorTwoProperty =
         DependencyProperty.Register("ColorTwo", typeof(string), typeof(ColorPickerButton),
         new FrameworkPropertyMetadata(string.Empty, OnColorPropertyChanged));

        public static readonly DependencyProperty ColorThreeProperty =
         DependencyProperty.Register("ColorThree", typeof(string), typeof(ColorPickerButton),
         new FrameworkPropertyMetadata(string.Empty, OnColorPropertyChanged));

        public static readonly DependencyProperty ColorFourProperty =
         DependencyProperty.Register("ColorFour", typeof(string), typeof(ColorPickerButton),
         new FrameworkPropertyMetadata(string.Empty, OnPropertyChanged));

        public static readonly DependencyProperty SelectedColorProperty =
         DependencyProperty.Register("SelectedColor", typeof(string), typeof(ColorPickerButton),
         new FrameworkPropertyMetadata(string.Empty, OnPropertyChanged));

        /// <summary>
        /// Chooses which of the three buttons becomes visible; it is read only in the first Loaded,
        /// so it must be set before the control loads, and the TextColorPicker default shows the
        /// font button.
        /// </summary>
        public static readonly DependencyProperty ColorButtonTypeProperty =
         DependencyProperty.Register("ColorButtonType", typeof(ColorPickerType), typeof(ColorPickerButton),
         new FrameworkPropertyMetadata(ColorPickerType.TextColorPicker, OnPropertyChanged));

        #region 自定义属性
        public string ColorOne
        {
            set { this.SetValue(ColorOneProperty, value); }
            get { return (string)GetValue(ColorOneProperty); }
        }

        public string ColorTwo
        {
            set { this.SetValue(ColorTwoProperty, value); }
            get { return (string)GetValue(ColorTwoProperty); }
        }

        public string ColorThree
        {
            set { this.SetValue(ColorThreeProperty, value); }
            get { return (string)GetValue(ColorThreeProperty); }
        }

        public string ColorFour
        {
            set { this.SetValue(ColorFourProperty, value); }
            get { return (string)GetValue(ColorFourProperty); }
        }

        public string SelectedColor
        {
            set { this.SetValue(SelectedColorProperty, value); }
            get { return (string)GetValue(SelectedColorProperty); }
        }

        public ColorPickerType ColorButtonType
        {
            set { this.SetValue(ColorButtonTypeProperty, value); }
            get { return (ColorPickerType)GetValue(ColorButtonTypeProperty); }
        }
        #endregion

        /// <summary>
        /// Guards UserControl_Loaded, since WPF can raise Loaded again each time the control
        /// re-enters the visual tree; without it the view model would be re-initialized and
        /// MaxDropHeight would grow on every reload.
        /// </summary>
        private bool IsInit;

        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        private static void OnColorPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Created with the control and set as its DataContext, so XAML bindings resolve against
        /// this view model rather than the dependency properties above.
        /// </summary>
        private ColorPickerButtonViewModel viewModel = new ColorPickerButtonViewModel();

        public ColorPickerButton()
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // 只执行一次
            if (!this.IsInit)
            {
                this.IsInit = true;
                // Only one visibility flag is set and the other two keep the view model's
                // Collapsed default; a value outside the three cases leaves all three buttons
                // collapsed.
                switch (this.ColorButtonType)
                {
                    case ColorPickerType.TextColorPicker:
                        this.viewModel.FontBtnVisible = Visibility.Visible;
                        break;
                    case ColorPickerType.BackColorPicker:
                        this.viewModel.BackBtnVisible = Visibility.Visible;
                        break;
                    case ColorPickerType.HighlightColorPicker:
                        this.viewModel.HighlightBtnVisible = Visibility.Visible;
                        break;
                }
                // Empty slots are dropped, so with ColorOne and ColorThree set and ColorTwo empty
                // the list holds two entries in that order.
                List<string> list = new List<string>();
                if (!string.IsNullOrEmpty(ColorOne))
                {
                    list.Add(ColorOne);
                }
                if (!string.IsNullOrEmpty(ColorTwo))
                {
                    list.Add(ColorTwo);
                }
                if (!string.IsNullOrEmpty(ColorThree))
                {
                    list.Add(ColorThree);
                }
                if (!string.IsNullOrEmpty(ColorFour))
                {
                    list.Add(ColorFour);
                }
                // This is the only place SelectedColor is read; an empty value keeps the view
                // model's current display color.
                this.viewModel.Init(list, this.SelectedColor);
            }
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            root.BorderThickness = new Thickness(1);
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            root.BorderThickness = new Thickness(0);
        }

        private void fontsCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
            // The index is matched to the four color properties by position, not to the list built
            // in Loaded; an index of -1 or above 3 changes nothing, but the event below still
            // fires with the current display color.
            switch (fontsCombo.SelectedIndex)
            {
                case 0:
                    this.viewModel.SelectedColorView = this.ColorOne;
                    break;
                case 1:
                    this.viewModel.SelectedColorView = this.ColorTwo;
                    break;
                case 2:
                    this.viewModel.SelectedColorView = this.ColorThree;
                    break;
                case 3:
                    this.viewModel.SelectedColorView = this.ColorFour;
                    break;
            }
            // Raised after the view model is updated, so handlers receive the value now shown.
            if (this.SelectedColorChangedEvent != null)
            {
                this.SelectedColorChangedEvent(this.viewModel.SelectedColorView);
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element is forwarded as sender, so handlers see it rather than this
            // control.
            if (this.ButtonClickedEvent != null)
            {
                this.ButtonClickedEvent(sender, e);
            }
        }

        /// <summary>
        /// 更新颜色列表
        /// </summary>
        public void UpdateColorList()
        {
        }

        /// <summary>
        /// 选择颜色修改事件
        /// </summary>
        public event SelectedColorChangedEventHandler SelectedColorChangedEvent;
        /// <summary>
        /// 按钮点击事件
        /// </summary>
        public event ButtonClickedEventHandler ButtonClickedEvent;
        public delegate void SelectedColorChangedEventHandler(string color);
        public delegate void ButtonClickedEventHandler(object sender, RoutedEventArgs e);
    }

    
}
