/*
 * Builds one panel tab: the constructor fills a TabItemViewControlViewModel from the panel info
 * and makes it the DataContext, and AddWidgetItem turns each widget description into a matching
 * widget control inside ControlArea. Widgets that can issue commands have their state-change
 * events routed to two shared handlers, which forward the command through
 * AthenaIIService.SendCentralCommand, either by slot for inner events or by IP and port for outer
 * ones.
 */
using System.Windows.Controls;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget;
using EvdeVex.Core.Services;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls
{
    /// <summary>
    /// TabItemViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class TabItemViewControl : TabItem
    {
        #region Fields

        /// <summary>
        /// Created with the control; Init must fill it before it becomes the DataContext.
        /// </summary>
        private TabItemViewControlViewModel viewModel = new TabItemViewControlViewModel();

        #endregion

        #region Ctor

        public TabItemViewControl(PanelListInfo info)
        {
            // InitializeComponent runs first so named elements such as ControlArea exist;
            // DataContext is set after Init, so bindings read the filled values in one pass.
            this.InitializeComponent();

            this.viewModel.Init(info);

            this.DataContext = this.viewModel;
        }

        #endregion

        #region Method

        /// <summary>
        /// Does nothing when ControlArea is null. Overwrites info.PanelID with this tab's panel ID,
        /// so the caller's object is changed as well.
        /// </summary>
        public void AddWidgetItem(CentralWidgetInfo info)
        {
            if (this.ControlArea != null)
            {
                info.PanelID = this.viewModel.PanelID;

                UserControl ctrl = null;
                // Only Text, ImageState, Border, ImageClick, Slider and Marix create a control;
                // the other listed types leave ctrl null and nothing is added.
                switch (info.WidgetType)
                {
                    case CentralWidgetType.Text:
                        ctrl = new CentralWidget.TextWidget(info, true);
                        break;
                    case CentralWidgetType.ImageState:
                        // Command-capable widgets subscribe both events to the same two handlers
                        // below; Text and Border get no event wiring.
                        ctrl = new CentralWidget.ImageStateWidget(info, true);

                        ((CentralWidget.ImageStateWidget)ctrl).InnerStateChangeEvent += new ImageStateWidget.InnerStateChangeEventHandler(imageWidget_InnerStateChangeEvent);
                        ((CentralWidget.ImageStateWidget)ctrl).OutterStateChangeEvent += new ImageStateWidget.OutterStateChangeEventHandler(imageWidget_OutterStateChangeEvent);
                        break;
                    case CentralWidgetType.Border:
                        ctrl = new CentralWidget.BorderWidget(info, true);
                        break;
                    case CentralWidgetType.ImageClick:
                        ctrl = new CentralWidget.ImageClickWidget(info, true);

                        ((CentralWidget.ImageClickWidget)ctrl).InnerStateChangeEvent += new ImageClickWidget.InnerStateChangeEventHandler(imageWidget_InnerStateChangeEvent);
                        ((CentralWidget.ImageClickWidget)ctrl).OutterStateChangeEvent += new ImageClickWidget.OutterStateChangeEventHandler(imageWidget_OutterStateChangeEvent);
                        break;
                    case CentralWidgetType.Slider:
                        ctrl = new CentralWidget.SliderWidget(info, true);

                        ((CentralWidget.SliderWidget)ctrl).InnerStateChangeEvent += new SliderWidget.InnerStateChangeEventHandler(imageWidget_InnerStateChangeEvent);
                        ((CentralWidget.SliderWidget)ctrl).OutterStateChangeEvent += new SliderWidget.OutterStateChangeEventHandler(imageWidget_OutterStateChangeEvent);
                        break;
                    case CentralWidgetType.Marix:
                        ctrl = new CentralWidget.MatrixWidget(info, true);

                        ((CentralWidget.MatrixWidget)ctrl).InnerStateChangeEvent += new MatrixWidget.InnerStateChangeEventHandler(imageWidget_InnerStateChangeEvent);
                        ((CentralWidget.MatrixWidget)ctrl).OutterStateChangeEvent += new MatrixWidget.OutterStateChangeEventHandler(imageWidget_OutterStateChangeEvent);
                        break;
                    case CentralWidgetType.OrderList:

                        break;
                    case CentralWidgetType.Line:
                        break;
                    case CentralWidgetType.CureList:
                        break;
                    case CentralWidgetType.Time:
                        break;
                    case CentralWidgetType.Date:
                        break;
                    case CentralWidgetType.Group:
                        break;
                }

                if (ctrl != null)
                {
                    this.ControlArea.Children.Add(ctrl);
                }
            }
        }

        /// <summary>
        /// Sends only when slot and code are both non-empty; IP and port are passed empty and the
        /// final flag is true for this inner route.
        /// </summary>
        private void imageWidget_InnerStateChangeEvent(string slot, string code, int codeType)
        {
            if (!string.IsNullOrEmpty(slot) && !string.IsNullOrEmpty(code))
            {
                AthenaIIService.SendCentralCommand(code, codeType, string.Empty, string.Empty, slot, true);
            }
        }

        /// <summary>
        /// Needs IP, port and code all non-empty; slot is sent empty and the final flag is false.
        /// The port is passed on as a string.
        /// </summary>
        private void imageWidget_OutterStateChangeEvent(string ip, string port, string code, int codeType)
        {
            if (!string.IsNullOrEmpty(ip) && !string.IsNullOrEmpty(port) && !string.IsNullOrEmpty(code))
            {
                AthenaIIService.SendCentralCommand(code, codeType, ip, port, string.Empty, false);
            }
        }

        #endregion

    }
}
