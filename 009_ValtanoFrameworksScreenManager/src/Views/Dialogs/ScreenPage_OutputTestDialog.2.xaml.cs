/*
 * Code-behind of the output test dialog, forwarding user actions to
 * ScreenPage_OutputTestDialogViewModel, which sends the test pattern to the device. The
 * constructor initializes the view model before building the controls, then binds it as
 * DataContext. The enable toggle, colour swatches, colour slider and grid button each change
 * view-model state and may trigger a SetOutputTest request. Every way of closing calls Clear, so
 * the view model drops its completion handler and asks for an active test to be switched off. The
 * network button closes this dialog and opens the port IP setup dialog for the same channel.
 */
using System;
using System.Windows.Controls;
using System.Reflection;
using EvdeVex.Core.Services;
using Microsoft.Win32;

using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.Models;
using Valtano.Frameworks.Theme.Common;
using EvdeVex.Common.Enums;
using Valtano.Frameworks.Theme;
using EvdeVex.Common.MVVM;
using System.Windows.Input;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_OutputTestDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_OutputTestDialog : BaseDialog
    {
        #region 成员变量
        private ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region 本地变量
        /// <summary>
        /// 视图模型
        /// </summary>
        ScreenPage_OutputTestDialogViewModel viewModel = new ScreenPage_OutputTestDialogViewModel();

        #endregion
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ScreenPage_OutputTestDialog(int type, int id, bool netVisible)
        {
            //初始化
            viewModel.Init(type, id, netVisible);
            // Init runs before InitializeComponent, so the view model already holds the type,
            // channel and button visibility before any control exists or is bound.
            InitializeComponent();
            this.DataContext = viewModel;
        }
        #endregion

        #region 事件
        /// <summary>
        /// 点击按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            //关闭本弹窗
            viewModel.Clear();
            // Clear runs before closing so that a running test is asked to stop and the completion
            // handler is detached. DialogResult true marks acceptance, and then the base close
            // logic and Close run.
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            //关闭本弹窗
            viewModel.Clear();
            // Uses the same close sequence as OK but reports false.
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// The title-bar close goes through this override, so it also clears the view model and
        /// reports false before the base close logic runs.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            //关闭本弹窗
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Clear runs here as well, so a close that bypasses the handlers above still detaches
            // the view model. On the button paths, Clear therefore runs twice.
            viewModel.Clear();
            base.OnClosed(e);
        }

        #region 功能控制
        /// <summary>
        /// 启用或关闭输出测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsEnable_Checked(object sender, RoutedEventArgs e)
        {
            // Setting the flag makes the view model send the test immediately with enable 1.
            // Unchecking sends enable 0.
            viewModel.IsOutTestEnabled = true;
        }

        private void IsEnable_UnChecked(object sender, RoutedEventArgs e)
        {
            viewModel.IsOutTestEnabled = false;
        }
        #endregion

        #region 弹窗显示
        /// <summary>
        /// Shows the given text in a message box with the ScreenManager_Error resource as its
        /// title, an error icon and a single YES button.
        /// </summary>
        public void ShowMessageDialog(string message)
        {
            //显示提示信息
            BaseMessageBox.Show(new BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.ErrorIcon,
                MessageType = MessageType.YESMessage
            });
        }
        #endregion

        #region 控制界面样式
        /// <summary>
        /// Moves the grid pattern forward by one step. The view model wraps the index and sends the
        /// new setting.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //切换格线
            viewModel.AddGrid();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //获得鼠标左键单击事件
            var obj = sender as Border;
            if (obj != null)
            {
                // Each swatch Border carries an index from 0 to 7 in its Tag. A matching tag sets
                // both the colour family used by SetTestColor and the bound colour name; any other
                // tag leaves both unchanged, but the slider is still reapplied below.
                string tag = obj.Tag.ToString();
                switch (tag)
                {
                    case "0":
                        viewModel.ColorType = SliderColorType.Black;
                        viewModel.SelectColor = "Black";
                        break;
                    case "1":
                        viewModel.ColorType = SliderColorType.Red;
                        viewModel.SelectColor = "Red";
                        break;
                    case "2":
                        viewModel.ColorType = SliderColorType.Lime;
                        viewModel.SelectColor = "Lime";
                        break;
                    case "3":
                        viewModel.ColorType = SliderColorType.Blue;
                        viewModel.SelectColor = "Blue";
                        break;
                    case "4":
                        viewModel.ColorType = SliderColorType.Yellow;
                        viewModel.SelectColor = "Yellow";
                        break;
                    case "5":
                        viewModel.ColorType = SliderColorType.Magenta;
                        viewModel.SelectColor = "Magenta";
                        break;
                    case "6":
                        viewModel.ColorType = SliderColorType.Cyan;
                        viewModel.SelectColor = "Cyan";
                        break;
                    case "7":
                        viewModel.ColorType = SliderColorType.White;
                        viewModel.SelectColor = "White";
                        break;
                }
                //为了触发调色
                if (sliderColor.Value == sliderColor.Maximum)
                {
                    // ValueChanged fires only when the value actually changes. A slider already at
                    // Maximum is first moved one below and then back, so the handler recomputes
                    // the colour for the new family at full intensity. For example, if Maximum
                    // were 255, the handler would run for 254 and then 255.
                    sliderColor.Value = sliderColor.Maximum - 1;
                }

                sliderColor.Value = sliderColor.Maximum;
            }
        }
        #endregion
        #region 控制颜色
        /// <summary>
        /// Recomputes the test colour from the slider position and, only while testing is enabled,
        /// requests output. The view model drops the request if one is still pending, and sends the
        /// latest colour when the pending one completes.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //颜色赋值
            viewModel.SetTestColor((int)sliderColor.Value);
            //更新控制器输出
            if (viewModel.IsOutTestEnabled)
            {
                //直接设置
                viewModel.SetOutputTest(1);
            }
        }
        #endregion

        #region 网口按键
        /// <summary>
        /// The channel is read before the view model is cleared and this dialog closes. It is then
        /// passed to the port IP setup dialog, which opens modally with the main window as owner
        /// and no taskbar entry.
        /// </summary>
        private void netBtn_Click(object sender, RoutedEventArgs e)
        {
            //关闭本弹窗
            int port = viewModel.ChannelID;
            viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
            //打开端口配置弹窗
            AthenaPage_OutputPortIPSetupDialog dialog = new AthenaPage_OutputPortIPSetupDialog(port, Application.Current.FindResource("ScreenManager_Dialog_InputCardNetConfig").ToString())
            {
                ShowInTaskbar = false,
                Owner = Application.Current.MainWindow
            };
            dialog.ShowDialog();
        }
        #endregion


        #endregion
    }
}
