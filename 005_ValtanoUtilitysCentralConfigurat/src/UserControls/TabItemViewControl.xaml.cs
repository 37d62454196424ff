/*
 * A tab page that owns a TabItemViewControlViewModel, initializes it from a PanelListInfo and uses
 * it as its DataContext. AddWidgetItem picks the widget control that matches a CentralWidgetInfo's
 * WidgetType, stamps the page's PanelID onto the info, and appends the control to ControlArea.
 */
using Valtano.Frameworks.CentralConfigurationManager.Models;
using Valtano.Utilitys.CentralConfigurationTool.UserControls.CentralWidget;
using DefineKeys = Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using MatrixWidget = Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget.MatrixWidget;
using TextWidget = Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget.TextWidget;
using System.Windows;
using System.Windows.Controls;
namespace Valtano.Utilitys.CentralConfigurationTool.UserControls
{
    /// <summary>
    /// TabItemViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class TabItemViewControl : TabItem
    {
        #region -- Fields --

        /// <summary>
        /// Created together with the control, so it already exists when the constructor calls Init
        /// on it.
        /// </summary>
        private TabItemViewControlViewModel viewModel = new TabItemViewControlViewModel();

        #endregion -- Fields --

        #region -- Method --

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="info">Page初期化参数</param>
        public TabItemViewControl(PanelListInfo info)
        {
            InitializeComponent();
            // Init runs before DataContext is assigned, so the first binding pass already sees the
            // panel's initialized values.
            viewModel.Init(info);
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 给页面添加widget
        /// </summary>
        /// <param name="info">widget数据</param>
        public void AddWidgetItem(CentralWidgetInfo info)
        {
            // If ControlArea is not available, the call does nothing and the info is left
            // unmodified.
            if (this.ControlArea != null)
            {
                // Overwrites the caller's info object so the widget records which page it belongs
                // to; this happens before construction so the widget receives the value.
                info.PanelID = viewModel.PanelID;
                UserControl widgetItem = null;
                switch (info.WidgetType)
                {
                    case DefineKeys.CentralWidgetType.Text:
                        widgetItem = new TextWidget(info, true);
                        break;
                    case DefineKeys.CentralWidgetType.ImageState:
                        widgetItem = new ImageStateWidget(info, true);
                        break;
                    case DefineKeys.CentralWidgetType.Border:
                        widgetItem = new BorderWidget(info, true);
                        break;
                    case DefineKeys.CentralWidgetType.ImageClick:
                        widgetItem = new ImageClickWidget(info, true);
                        break;
                    case DefineKeys.CentralWidgetType.Slider:
                        widgetItem=new SliderWidget(info,true);
                        break;
                    case  DefineKeys.CentralWidgetType.Marix:
                        widgetItem = new MatrixWidget(info, true); 
                        break;
                    // Group, and any type not listed, leave widgetItem null, so nothing is added.
                    case DefineKeys.CentralWidgetType.Group:
                        break;
                    default:
                        break;
                }
                if (widgetItem != null)
                {
                    // The new widget is appended after the existing children of ControlArea.
                    ControlArea.Children.Add(widgetItem);
                }
            }
        }

        #endregion -- Method --
    }
}
