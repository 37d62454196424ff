/*
 * Edits a widget's properties. The constructor loads the given CentralWidgetInfo into a
 * PropertyDialogViewModel and binds it. Colour borders open a ColorPickerDialog, and command
 * buttons open a TCMCommandDialog; each writes the picked value back into the view model. On OK,
 * SavePropertyInfo builds the result into the public Info field and DialogResult becomes true.
 * Cancel and the title-bar close return false and leave Info null.
 */
using System.Reflection;
using EvdeVex.Common.LoggerManager;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using Valtano.Frameworks.Theme.Controls;
using Valtano.Frameworks.ScreenManager.Views;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// PropertyDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PropertyDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private PropertyDialogViewModel viewModel = new PropertyDialogViewModel();
        /// <summary>
        /// Callers read this field only after a true DialogResult, since only OK assigns it.
        /// </summary>
        public CentralWidgetInfo Info;

        public PropertyDialog(CentralWidgetInfo propertyInfo)
        {
            InitializeComponent();

            //根据传入的数据初始化界面
            viewModel.Init(propertyInfo);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            //保存信息
            Info = viewModel.SavePropertyInfo();
            this.DialogResult = true;

            base.CloseButtonEvent();
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;

            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            this.DialogResult = false;

            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// The Border Tag picks the colour: "0" is ForeColor and "1" is BackColor. An unset colour
        /// or any other tag starts from transparent white; for another tag the picked colour is
        /// thrown away.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var rect = sender as Border;
            if (rect != null)
            {
                string initColor = "#00FFFFFF";
                // Tag must be a string or null here, because the cast throws for any other type.
                string tag = (string)rect.Tag;
                switch (tag)
                {
                    case "0":
                        initColor = viewModel.ForeColor ?? initColor;
                        break;
                    case "1":
                        initColor = viewModel.BackColor ?? initColor;
                        break;
                    default:
                        break;
                }
                ColorPickerDialog color = new ColorPickerDialog();
                color.ShowInTaskbar = false;
                color.Owner = this;
                // ConvertFromString accepts the #AARRGGBB form used for the default, so
                // "#00FFFFFF" is white with zero alpha. A stored colour string it cannot parse
                // throws here.
                color.InitialColor = (Color)ColorConverter.ConvertFromString(initColor);
                bool? msg = color.ShowDialog();
                if (msg == true)
                {
                    // Color.ToString gives the #AARRGGBB form, so opaque red becomes "#FFFF0000".
                    // That is the same form read back as the next initial colour.
                    string colorStr = color.SelectedColor.ToString();
                    switch (tag)
                    {
                        case "0":
                            viewModel.ForeColor = colorStr;
                            break;
                        case "1":
                            viewModel.BackColor = colorStr;
                            break;
                        default:
                            break;
                    }
                    color.Close();
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var rect = sender as Button;
            // A button without a Tag does nothing.
            if (null != rect && null != rect.Tag)
            {
                string tag = rect.Tag.ToString();
                // Opens the command editor with the view model's current Host and Port.
                TCMCommandDialog command = new TCMCommandDialog(viewModel.Host, viewModel.Port);
                // The owner is the application's main window rather than this dialog, unlike the
                // colour picker.
                command.Owner = Application.Current.MainWindow;
                command.ShowInTaskbar = false;
                command.ShowDialog();
                if (command.DialogResult == true)
                {
                    // Tags "1", "2" and "3" choose which of the three command slots receives the
                    // result. Any other tag discards the command.
                    switch (tag)
                    {
                        case "1":
                            viewModel.Command = command.Command;
                            break;
                        case "2":
                            viewModel.Command2 = command.Command;
                            break;
                        case "3":
                            viewModel.Command3 = command.Command;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
