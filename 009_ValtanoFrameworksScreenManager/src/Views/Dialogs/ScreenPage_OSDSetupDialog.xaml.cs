/*
 * Dialog that sets up on-screen display text and colours for one screen, with a preview wall the
 * user can zoom and drag on. UpdateWall fits the wall to the available area and records both the
 * aspect factor (viewModel.Proportion) and the current size. The mouse-wheel and window-resize
 * handlers rescale from that stored size and keep the wall's ScreenProportion, its
 * preview-to-pixel scale, in step. Add, edit and colour buttons open child dialogs owned by this
 * one, and a successful add or edit refreshes the view model by the returned OSD ID. OK validates
 * the input before calling SetOSDInfo, and every close path clears the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.ScreenManager.UserControls;


namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ScreenPage_OSDSetupDialog.xaml
    /// </summary>
    public partial class ScreenPage_OSDSetupDialog : Valtano.Frameworks.Theme.Controls.BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        ScreenPage_OSDSetupDialogViewModel viewModel = new ScreenPage_OSDSetupDialogViewModel();

        ///
        ///用于拉伸的墙面size，上一次鼠标滚轮滚动后，在鼠标滚轮滚动前，墙面的大小
        ///
        private double ScreenWallBeforeWheelHeight;
        private double ScreenWallBeforeWheelWidth;
        /// <summary>
        /// Set when the window is maximized or restored, and used once by the next SizeChanged to
        /// refit the wall to the new grid size.
        /// </summary>
        private bool IsScreenWallCanChanged;

        public ScreenPage_OSDSetupDialog(int screenID)
        {
            InitializeComponent();
            
            viewModel.Init(this,screenID);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Both position boxes must pass their binding validation first. Text that is enabled
            // also needs a selected text item before SetOSDInfo is called.
            if (!Validation.GetHasError(startrowTxt) && !Validation.GetHasError(startcolTxt))
            {
                if (viewModel.IsTextEnabled && viewModel.SelectedOSDTextItem == null)
                {
                    ShowMessageDialog(Application.Current.FindResource("ScreenManager_Dialog_OSDError").ToString());
                    return;
                }
                viewModel.SetOSDInfo();
            }
            else
            {
                Valtano.Frameworks.Theme.Controls.BaseMessageBox.Show(new Valtano.Frameworks.Theme.Controls.BaseMessageConfig()
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = Valtano.Frameworks.Theme.Controls.MessageIconType.Error,
                    MessageType = Valtano.Frameworks.Theme.Controls.MessageType.OK
                });
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.Clear();
            base.OnClosed(e);
        }

        public void SuccessCloseDialog()
        {
            viewModel.Clear();
            // DialogResult true is what tells the caller that setup succeeded.
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        public void ShowMessageDialog(string message)
        {
            Valtano.Frameworks.Theme.Controls.BaseMessageBox.Show(new Valtano.Frameworks.Theme.Controls.BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = Valtano.Frameworks.Theme.Controls.MessageIconType.Error,
                MessageType = Valtano.Frameworks.Theme.Controls.MessageType.OK
            });
        }

        private void addTextBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing null as the item opens the child dialog in add mode; edit passes the
                // selected item instead.
                ScreenPage_OSDAddDialog dialog = new ScreenPage_OSDAddDialog(viewModel.ScreenID, null);
                dialog.Owner = this;
                dialog.ShowDialog();
                if (dialog.DialogResult == true)
                {
                    // The child dialog's OSDID is used to reload the parameter list only when it
                    // reported success.
                    viewModel.UpdateOSDParamInfo(dialog.OSDID);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not shown to the user, so the dialog stays usable.
                logger.Error(ex.Message, ex);
            }
        }

        private void editTextBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (viewModel.SelectedOSDTextItem != null)
                {
                    ScreenPage_OSDAddDialog dialog = new ScreenPage_OSDAddDialog(viewModel.ScreenID, viewModel.SelectedOSDTextItem);
                    dialog.Owner = this;
                    dialog.ShowDialog();
                    if (dialog.DialogResult == true)
                    {
                        viewModel.UpdateOSDParamInfo(dialog.OSDID);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        private void deleteTextBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                viewModel.DeleteOSDTextInfo();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            if (border != null)
            {
                // Tags "1", "2" and "3" select fore, back and mouse colour. Any other tag starts
                // the picker at Transparent, and the picked colour is then dropped because the
                // second switch matches nothing.
                string param = "Transparent";
                string flag = (string)border.Tag;

                switch (flag)
                {
                    case "1":
                        param = viewModel.ForeColor;
                        break;
                    case "2":
                        param = viewModel.BackColor;
                        break;
                    case "3":
                        param = viewModel.MouseColor;
                        break;
                }
                ColorPickerDialog dialog = new ColorPickerDialog();
                dialog.ShowInTaskbar = false;
                dialog.Owner = this;
                dialog.InitialColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString(param);
                bool? isModify = dialog.ShowDialog();
                if (isModify == true)
                {
                    Color result = dialog.SelectedColor;
                    // Color.ToString gives the #AARRGGBB form, which ConvertFromString can parse
                    // back the next time the picker opens.
                    string tmp = result.ToString();

                    switch (flag)
                    {
                        case "1":
                            viewModel.ForeColor = tmp;
                            break;
                        case "2":
                            viewModel.BackColor = tmp;
                            break;
                        case "3":
                            viewModel.MouseColor = tmp;
                            break;
                    }
                    dialog.Close();
                }
            }
        }

        private void BaseDialog_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateWall();
        }

        public void UpdateWall()
        {
            double screenWallWidth = viewModel.HorizontalPixel;
            double screenWallHeight = viewModel.VerticalPixel;

            double screenGridWidth = this.osdScreenWall.ActualWidth;
            double screenGridHeight = this.osdScreenWall.ActualHeight;

            // Before layout ActualWidth and ActualHeight are 0, so a fixed 474 × 354 area is used
            // instead, which also avoids dividing by zero.
            if (screenGridWidth == 0 || screenGridHeight == 0)
            {
                screenGridWidth = 474;
                screenGridHeight = 354;
            }

            // For 1920 × 1080 on 474 × 354, 1920/474 ≈ 4.05 is greater than 1080/354 ≈ 3.05, so
            // the horizontal branch runs: Proportion = 0.5625, the wall becomes 474 × 266.6, and
            // ScreenProportion = 474/1920 ≈ 0.247.
            if ((screenWallWidth / screenGridWidth) > (screenWallHeight / screenGridHeight))
            {
                viewModel.Proportion = screenWallHeight / screenWallWidth;
                
                this.osdScreenWall.Width = screenGridWidth;
                this.osdScreenWall.Height = screenGridWidth * viewModel.Proportion;
                this.osdScreenWall.ScreenRatioType = RatioType.HorizontalRatio;
                this.osdScreenWall.ScreenProportion = osdScreenWall.Width / screenWallWidth;
            }
            else
            {
                // Here Proportion is width over height, the reverse of the other branch; later
                // code always multiplies the driving side by it to get the other side.
                viewModel.Proportion = screenWallWidth / screenWallHeight ; 
                this.osdScreenWall.Height = screenGridHeight;
                this.osdScreenWall.Width = screenGridHeight * viewModel.Proportion;
                this.osdScreenWall.ScreenRatioType = RatioType.VerticalRatio;
                this.osdScreenWall.ScreenProportion = osdScreenWall.Height / screenWallHeight;
              
            }
            // These become the starting size for wheel zooming and resize refits.
            ScreenWallBeforeWheelHeight = this.osdScreenWall.Height;
            ScreenWallBeforeWheelWidth = this.osdScreenWall.Width; 
        }

        private void osdScreenWall_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Zooming out stops once either side is below 192 × 108, and zooming in stops once
            // either side exceeds twice the wall's pixel size. Both checks use the size before
            // this step.
            if (e.Delta < 0)
            {
                if (this.osdScreenWall.Width < 192 || this.osdScreenWall.Height < 108)
                {
                    return;
                }
            }
            if (e.Delta > 0)
            {
                if (this.osdScreenWall.Width > this.osdScreenWall.HorizontalPixel * 2 || this.osdScreenWall.Height > this.osdScreenWall.VerticalPixel * 2)
                {
                    return;
                }
            }
            // A standard wheel notch of 120 becomes 60 preview pixels, e.g. width 474 → 534,
            // height 534 × 0.5625 ≈ 300.4, ScreenProportion 534/1920 ≈ 0.278.
            int deltaInt = e.Delta / 2;
            if (this.osdScreenWall.ScreenRatioType == RatioType.HorizontalRatio)
            {
                // Math.Max keeps the driving side at 192 or more, or 108 in the vertical case,
                // even when the step would go below it.
                ScreenWallBeforeWheelWidth = Math.Max(ScreenWallBeforeWheelWidth + deltaInt, 192);
                ScreenWallBeforeWheelHeight = ScreenWallBeforeWheelWidth * viewModel.Proportion;

                this.osdScreenWall.ScreenProportion = ScreenWallBeforeWheelWidth / this.osdScreenWall.HorizontalPixel;
            }
            else
            {
                ScreenWallBeforeWheelHeight = Math.Max(ScreenWallBeforeWheelHeight + deltaInt, 108);
                ScreenWallBeforeWheelWidth = ScreenWallBeforeWheelHeight * viewModel.Proportion;

                this.osdScreenWall.ScreenProportion = ScreenWallBeforeWheelHeight / this.osdScreenWall.VerticalPixel;

            }
            this.osdScreenWall.Height = ScreenWallBeforeWheelHeight;
            this.osdScreenWall.Width = ScreenWallBeforeWheelWidth;
        }


        /// <summary>
        /// 针对全屏和缩小操作的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseDialog_StateChanged(object sender, EventArgs e)
        {
            // Minimizing does not arm the refit, so restoring from minimized to Normal does.
            if (this.WindowState == WindowState.Maximized || this.WindowState == WindowState.Normal)
            {
                IsScreenWallCanChanged = true;
            }
            
        }

        /// <summary>
        /// 墙面size在窗体变大或变小的时候
        /// 调整size
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OSDScreenWall_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (IsScreenWallCanChanged)
            {
                // The flag is cleared first because setting Width and Height below raises
                // SizeChanged again, and that call must not refit a second time.
                IsScreenWallCanChanged = false;
                if (this.osdScreenWall.ScreenRatioType == RatioType.HorizontalRatio)
                {
                    // Refits to the grid minus a 50-pixel margin and drops any wheel zoom, keeping
                    // the aspect through Proportion.
                    ScreenWallBeforeWheelWidth = screenGrid.ActualWidth-50;
                    ScreenWallBeforeWheelHeight = ScreenWallBeforeWheelWidth * viewModel.Proportion;
                    this.osdScreenWall.Height = ScreenWallBeforeWheelHeight;
                    this.osdScreenWall.Width = ScreenWallBeforeWheelWidth;

                    this.osdScreenWall.ScreenProportion = ScreenWallBeforeWheelWidth / this.osdScreenWall.HorizontalPixel;
                }
                else
                {
                    ScreenWallBeforeWheelHeight = screenGrid.ActualHeight - 50;
                    ScreenWallBeforeWheelWidth = ScreenWallBeforeWheelHeight * viewModel.Proportion;
                    this.osdScreenWall.Height = ScreenWallBeforeWheelHeight;
                    this.osdScreenWall.Width = ScreenWallBeforeWheelWidth;

                    this.osdScreenWall.ScreenProportion = ScreenWallBeforeWheelHeight / this.osdScreenWall.VerticalPixel;

                }
            }
        }

        private void osdScreenWall_ModifyWinItemPositonEvent(int left, int top)
        {
            // Dragging on the wall writes left into StartCol and top into StartRow of the selected
            // item; with nothing selected the move is ignored.
            if (viewModel.SelectedOSDTextItem != null)
            {
                viewModel.SelectedOSDTextItem.StartCol = left;
                viewModel.SelectedOSDTextItem.StartRow = top;
            }
               
        }

        private void ColorBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The colour dialog's result is not checked, and nothing here is refreshed after
                // it closes.
                ScreenPage_OSDColorDialog dialog = new ScreenPage_OSDColorDialog(viewModel.ScreenID);
                dialog.Owner = this;
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
    }
}
