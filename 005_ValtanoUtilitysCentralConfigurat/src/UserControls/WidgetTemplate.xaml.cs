/*
 * Wraps one configuration widget on a design surface. The constructor picks a concrete widget from
 * the info's WidgetType, or for a Group builds one child per supported child info, and places the
 * result in widgetGrid. Size, position and selection state live in a WidgetTemplateViewModel that
 * becomes the DataContext. After construction the template reaches the wrapped widgets only
 * through reflection on public methods named SetProperty, GetProperty and SetPosition, and skips
 * any widget that lacks one. Owners subscribe to the delete and select events, move the template
 * with SetPosition, mark it with SetIsSelected and read settings back with GetCentralUIItem, which
 * returns one info per child for a group.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using Valtano.Utilitys.CentralConfigurationTool.UserControls.CentralWidget;
using Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs;
using DefineKeys = Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using MatrixWidget = Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget.MatrixWidget;
using TextWidget = Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget.TextWidget;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls
{
    /// <summary>
    /// WidgetTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class WidgetTemplate : UserControl
    {
        /// <summary>
        /// 删除item事件
        /// </summary>
        /// <param name="info"></param>
        /// <param name="widget"></param>
        public delegate void DeleteItemEventHandler(CentralWidgetInfo info, WidgetTemplate widget);
        /// <summary>
        /// Raised by the delete button with the info captured at construction
        /// (viewModel.WidgetInfo) and this template; the template does not remove itself, so
        /// subscribers must take it off the surface.
        /// </summary>
        public event DeleteItemEventHandler DeleteItemEvent;

        /// <summary>
        /// 选中item事件
        /// </summary>
        /// <param name="widget"></param>
        public delegate void SelectedItemEventHandler(WidgetTemplate widget);
        /// <summary>
        /// Raised on a right mouse press; the template does not change its own selection box, which
        /// is left to the subscriber calling SetIsSelected.
        /// </summary>
        public event SelectedItemEventHandler SelectedItemEvent;

        /// <summary>
        /// 取消模板事件
        /// </summary>
        /// <param name="list"></param>
        /// <param name="widget"></param>
        public delegate void UntempleteItemEventHandler(List<CentralWidgetInfo> list, WidgetTemplate widget);
        public event UntempleteItemEventHandler UntempleteItemEvent;
        /// <summary>
        /// 控件
        /// </summary>
        private UserControl widget;
        /// <summary>
        /// 组合控件下子控件列表
        /// </summary>
        private List<UserControl> widgetList = new List<UserControl>();
        /// <summary>
        /// 属性绑定
        /// </summary>
        public WidgetTemplateViewModel viewModel = new WidgetTemplateViewModel();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info"></param>
        public WidgetTemplate(CentralWidgetInfo info)
        {
            //初始化
            InitializeComponent();
            //控件类型
            switch (info.WidgetType)
            {
                // Each single-widget case creates its widget with false as the second argument,
                // hides the untemplete button and shows the property button; only Group reverses
                // the two buttons and creates no widget here.
                case DefineKeys.CentralWidgetType.Text://文本
                    widget = new TextWidget(info, false);
                    untemplete.Visibility = Visibility.Collapsed;
                    property.Visibility = Visibility.Visible;
                    break;
                case DefineKeys.CentralWidgetType.ImageState://状态图片
                    widget = new ImageStateWidget(info, false);
                    untemplete.Visibility = Visibility.Collapsed;
                    property.Visibility = Visibility.Visible;
                    break;
                case DefineKeys.CentralWidgetType.ImageClick://按钮图片
                    widget = new ImageClickWidget(info, false);
                    untemplete.Visibility = Visibility.Collapsed;
                    property.Visibility = Visibility.Visible;
                    break;
                case DefineKeys.CentralWidgetType.Border://边框
                    widget = new BorderWidget(info, false);
                    untemplete.Visibility = Visibility.Collapsed;
                    property.Visibility = Visibility.Visible;
                    break;
                case DefineKeys.CentralWidgetType.Slider:
                    widget = new SliderWidget(info, false);
                    untemplete.Visibility = Visibility.Collapsed;
                    property.Visibility = Visibility.Visible;
                    break;
                case DefineKeys.CentralWidgetType.Marix:
                    widget = new MatrixWidget(info, false);
                    untemplete.Visibility = Visibility.Collapsed;
                    property.Visibility = Visibility.Visible;
                    break;
                // Group leaves widget null, so SetCentralUIItem below touches no widget, and the
                // children are built afterwards by InitGroupWidgetChildren.
                case DefineKeys.CentralWidgetType.Group:
                    untemplete.Visibility = Visibility.Visible;
                    property.Visibility = Visibility.Collapsed;
                    break;
                // An unknown type also leaves widget null: widgetGrid stays empty,
                // GetCentralUIItem returns an empty list and SetPosition only updates the view
                // model.
                default:
                    break;
            }
            //增加控件
            if (widget != null)
            {
                widgetGrid.Children.Add(widget);
            }
            //属性赋值
            this.SetCentralUIItem(info);
            this.DataContext = viewModel;
            if (info.WidgetType == DefineKeys.CentralWidgetType.Group)
            {
                this.InitGroupWidgetChildren(info);
            }
        }

        #region 组合控件处理
        /// <summary>
        /// 初始化组合控件的子控件
        /// </summary>
        private void InitGroupWidgetChildren(CentralWidgetInfo info)
        {
            // Children are added to widgetGrid in list order, so later ones are drawn over earlier
            // ones; a null ChildrenInfoList would throw in the foreach.
            foreach (var item in info.ChildrenInfoList)
            {
                UserControl widget = null;
                // Only Text and Border children produce a widget, both created with true as the
                // second argument; Slider and any other child type are passed over and do not
                // count toward the group's size.
                switch (item.WidgetType)
                {
                    case DefineKeys.CentralWidgetType.Text:
                        widget = new TextWidget(item, true);
                        break;
                    case DefineKeys.CentralWidgetType.Border:
                        widget = new BorderWidget(item, true);
                        break;
                    case DefineKeys.CentralWidgetType.Slider:
                        break;
                    default:
                        break;
                }
                if (widget != null)
                {
                    // The child's PositionX and PositionY become an offset inside the group
                    // through its left and top margin, which SetPosition later adds to the group's
                    // own position.
                    widget.Margin = new Thickness(item.PositionX, item.PositionY, 0, 0);
                    widgetGrid.Children.Add(widget);
                    widgetList.Add(widget);
                    // The group grows to cover every child. For a group info of width 100 and a
                    // child at X 30 with width 120, WidthSize becomes max(100, 150) = 150. It
                    // never drops below the info's own size.
                    viewModel.WidthSize = Math.Max(viewModel.WidthSize, item.WidthSize + item.PositionX);
                    viewModel.HeightSize = Math.Max(viewModel.HeightSize, item.HeightSize + item.PositionY);
                    //初始化属性
                    SetUIItemProperty(widget, item);
                }
            }
        }
        #endregion

        #region 共有函数
        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="positionX"></param>
        /// <param name="positionY"></param>
        public void SetPosition(int positionX, int positionY)
        {
            // Each of these two assignments also rebuilds the view model's PositionMargin string.
            viewModel.PositionX = positionX;
            viewModel.PositionY = positionY;
            if (viewModel.WidgetType == DefineKeys.CentralWidgetType.Group) //代表组合控件
            {
                // Each child gets the group position plus its own margin offset. A group moved to
                // (200, 50) with a child at margin (30, 10) calls that child's SetPosition(230,
                // 60). The double margins are cast to int, so fractions are cut off.
                foreach (UserControl widgetItem in widgetList)
                {
                    if (widgetItem != null)
                    {
                        Type type = widgetItem.GetType();
                        if (type != null)
                        {
                            // The lookup asks for the exact (int, int) signature; a child type
                            // without such a public method is skipped without error.
                            System.Reflection.MethodInfo methodInfoSetPosition = type.GetMethod("SetPosition", new Type[] { typeof(Int32), typeof(Int32) });
                            if (methodInfoSetPosition != null)
                            {
                                methodInfoSetPosition.Invoke(widgetItem, new object[] { (int)(positionX + widgetItem.Margin.Left), (int)(positionY + widgetItem.Margin.Top) });
                            }
                        }
                    }
                }
            }
            else
            {
                if (widget != null)
                {
                    Type type = widget.GetType();
                    if (type != null)
                    {
                        System.Reflection.MethodInfo methodInfoSetPosition = type.GetMethod("SetPosition", new Type[] { typeof(Int32), typeof(Int32) });
                        if (methodInfoSetPosition != null)
                        {
                            // A single widget receives the position unchanged, with no offset.
                            methodInfoSetPosition.Invoke(widget, new object[] { positionX, positionY });
                        }
                    }
                }
            }
        }
        #endregion
        #region 私有函数
        /// <summary>
        /// 设置中央控制属性
        /// </summary>
        /// <param name="info"></param>
        private void SetCentralUIItem(CentralWidgetInfo info)
        {
            // Keeps the very object passed in; delete_Click hands this same reference to
            // DeleteItemEvent later.
            viewModel.WidgetInfo = info;
            viewModel.WidgetType = info.WidgetType;
            viewModel.PositionX = info.PositionX;
            viewModel.PositionY = info.PositionY;
            viewModel.HeightSize = info.HeightSize;
            viewModel.WidthSize = info.WidthSize;
            //属性赋值
            SetUIItemProperty(widget, info);
        }

        /// <summary>
        /// 属性赋值
        /// </summary>
        /// <param name="widget"></param>
        /// <param name="info"></param>
        public void SetUIItemProperty(UserControl widget, CentralWidgetInfo info)
        {
            // A null widget, or one whose type has no public SetProperty(CentralWidgetInfo), is
            // ignored, so the null widget of a group or unknown type may be passed.
            if (widget != null)
            {
                Type type = widget.GetType();
                if (type != null)
                {
                    System.Reflection.MethodInfo methodInfoGetProperty = type.GetMethod("SetProperty", new Type[] { typeof(CentralWidgetInfo) });
                    if (methodInfoGetProperty != null)
                    {
                        methodInfoGetProperty.Invoke(widget, new object[] { info });
                    }
                }
            }
        }

        /// <summary>
        /// 获取属性
        /// </summary>
        public List<CentralWidgetInfo> GetCentralUIItem()
        {
            // The list is built fresh on each call from the widgets' own GetProperty results, not
            // from the view model, so edits held inside the widgets are included. Its length is
            // the number of group children exposing GetProperty, or 0 or 1 for a single widget.
            List<CentralWidgetInfo> infoList = new List<CentralWidgetInfo>();
            if (viewModel.WidgetType == DefineKeys.CentralWidgetType.Group) //代表组合控件
            {

                foreach (UserControl widgetItem in widgetList)
                {
                    if (widgetItem != null)
                    {
                        Type type = widgetItem.GetType();
                        if (type != null)
                        {
                            // The method is looked up by name alone, and its result is cast to
                            // CentralWidgetInfo, so GetProperty must return that type or the cast
                            // throws.
                            System.Reflection.MethodInfo methodInfoGetProperty = type.GetMethod("GetProperty");
                            if (methodInfoGetProperty != null)
                            {
                                CentralWidgetInfo info = (CentralWidgetInfo)methodInfoGetProperty.Invoke(widgetItem, null);
                                infoList.Add(info);
                            }
                        }
                    }
                }
            }
            else
            {
                if (widget != null)
                {
                    Type type = widget.GetType();
                    if (type != null)
                    {
                        System.Reflection.MethodInfo methodInfoGetProperty = type.GetMethod("GetProperty");
                        if (methodInfoGetProperty != null)
                        {
                            CentralWidgetInfo info = (CentralWidgetInfo)methodInfoGetProperty.Invoke(widget, null);
                            infoList.Add(info);
                        }
                    }
                }
            }
            return infoList;
        }
        #endregion

        #region UI事件
        /// <summary>
        /// 删除控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void delete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // With no handler attached the click does nothing.
            if (this.DeleteItemEvent != null)
            {
                this.DeleteItemEvent.Invoke(viewModel.WidgetInfo, this);
            }
        }

        /// <summary>
        /// 显示属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void property_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Groups have no property dialog; the constructor also collapses their property
            // button.
            if (viewModel.WidgetType == DefineKeys.CentralWidgetType.Group)
            {
                return;
            }
            //获取属性
            CentralWidgetInfo info = new CentralWidgetInfo();
            // If the widget is missing or has no GetProperty, the dialog opens on a fresh default
            // CentralWidgetInfo.
            if (widget != null)
            {
                Type type = widget.GetType();
                if (type != null)
                {
                    System.Reflection.MethodInfo methodInfoGetProperty = type.GetMethod("GetProperty");
                    if (methodInfoGetProperty != null)
                    {
                        info = (CentralWidgetInfo)methodInfoGetProperty.Invoke(widget, new object[] { });
                    }
                }
            }
            // The dialog is modal and owned by the main window, so execution waits here until it
            // closes.
            PropertyDialog propertyDialog = new PropertyDialog(info);
            propertyDialog.Owner = App.Current.MainWindow;
            propertyDialog.ShowInTaskbar = false;
            propertyDialog.ShowDialog();
            //更新控件属性
            if (propertyDialog.DialogResult == true && widget != null && propertyDialog.Info != null)
            {
                // Size and position from the dialog are copied to the template before the widget
                // itself is updated, so the outer grid matches the new size and place.
                viewModel.WidthSize = propertyDialog.Info.WidthSize;
                viewModel.HeightSize = propertyDialog.Info.HeightSize;
                viewModel.PositionX = propertyDialog.Info.PositionX;
                viewModel.PositionY = propertyDialog.Info.PositionY;
                // The edited values reach the widget through the same reflective SetProperty call
                // used at construction; a result other than OK, or a null Info, leaves both view
                // model and widget unchanged.
                Type type = widget.GetType();
                if (type != null)
                {
                    System.Reflection.MethodInfo methodInfoGetProperty = type.GetMethod("SetProperty", new Type[] { typeof(CentralWidgetInfo) });
                    if (methodInfoGetProperty != null)
                    {
                        methodInfoGetProperty.Invoke(widget, new object[] { propertyDialog.Info });
                    }
                }
            }
        }

        /// <summary>
        /// 取消模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void untemplete_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 选中框显示
        /// </summary>
        /// <param name="isSelected"></param>
        public void SetIsSelected(bool isSelected)
        {
            // Only flips IsSelectedVisible between Visible and Collapsed; no other state changes.
            if (isSelected == true)
            {
                viewModel.IsSelectedVisible = Visibility.Visible;
            }
            else
            {
                viewModel.IsSelectedVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 启动框选中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only the right button starts selection; nothing happens when no subscriber is
            // attached.
            if (this.SelectedItemEvent != null)
            {
                this.SelectedItemEvent.Invoke(this);
            }
        }
        #endregion

    }
}
