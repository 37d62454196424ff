/*
 * Hosts one editable panel of widgets inside a tab. The constructor binds a view model built from
 * the panel's info. Widgets enter the panel's grid either by a drop of a CentralWidgetTypeItem or
 * through AddWidgetItem, and each widget's delete, select, ungroup and mouse events are routed
 * back to handlers here. The widget IDs of each panel are kept in that panel's list in the shared
 * CentralConfigData.EditPannelListIDMapping, so adding, ungrouping and deleting must keep that
 * list and the grid's children in step. DragItem is the current selection, and mouse down, move
 * and up form a capture-based drag that moves a widget.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valtano.Utilitys.CentralConfigurationTool.Controls;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using DefineKeys = Valtano.Frameworks.CentralConfigurationManager.DefineKeys;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls
{
    /// <summary>
    /// 根据控件面板（TabItem）属性信息创建Header显示属性，创建Content控件区域
    /// </summary>
    public partial class TabItemControl : TabItem
    {
        /// <summary>
        /// Set on mouse down over a widget and cleared on mouse up; mouse moves do nothing while it
        /// is false.
        /// </summary>
        private bool isDrag = false;
        /// <summary>
        /// Pointer position minus widget position at grab time, so the widget keeps the same spot
        /// under the pointer while it is dragged.
        /// </summary>
        private Point dragOffset;
        private WidgetTemplate dragItem;

        /// <summary>
        /// Current selection: assigning a widget first deselects the previous one and then selects
        /// the new one, so only one widget chosen through here is marked selected at a time; null
        /// just clears the selection.
        /// </summary>
        private WidgetTemplate DragItem
        {
            get { return dragItem; }
            set
            {
                if (dragItem != null)
                {
                    dragItem.SetIsSelected(false);
                }

                dragItem = value;

                if (dragItem != null)
                {
                    dragItem.SetIsSelected(true);
                }
            }
        }

        //viewModel
        private TabItemControlViewModel viewModel = new TabItemControlViewModel();

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="info"></param>
        public TabItemControl(PanelListInfo info)
        {
            // InitializeComponent runs first so that named elements such as ControlArea exist;
            // Init fills the view model from the panel info before it becomes the DataContext that
            // the XAML bindings read.
            InitializeComponent();
            viewModel.Init(info);
            DataContext = viewModel;
        }

        /// <summary>
        /// 获取构成该组件的实体
        /// </summary>
        /// <returns></returns>
        public PanelListInfo GetPanelListInfo()
        {
            // Returns the info object that Init stored from the constructor argument.
            return viewModel.Info;
        }

        /// <summary>
        /// 拖动完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlArea_Drop(object sender, DragEventArgs e)
        {
            // A widget is created only when the drop lands on a Grid and carries a
            // CentralWidgetTypeItem; any other sender or payload is ignored.
            Grid controlArea = sender as Grid;

            if (controlArea != null)
            {
                CentralWidgetTypeItem widgetItem = e.Data.GetData(typeof(CentralWidgetTypeItem)) as CentralWidgetTypeItem;

                if (widgetItem != null)
                {
                    // The drop point, measured relative to the grid, becomes the new widget's
                    // position.
                    System.Windows.Point offsetPosition = e.GetPosition(controlArea);

                    //创建一个新的UI项
                    int leaseIndex = 0;

                    // Leases the lowest ID not yet used on this panel and records it in the
                    // panel's list; a panel with no list yet gets a new list holding ID 0.
                    if (CentralConfigData.EditPannelListIDMapping.ContainsKey(viewModel.PanelID))
                    {
                        List<int> idList = CentralConfigData.EditPannelListIDMapping[viewModel.PanelID];

                        // Scanning 0 through Count inclusive tests Count + 1 candidates against
                        // Count stored IDs, so at least one candidate is free; for IDs {0, 1, 3}
                        // the loop stops at 2.
                        for (int i = 0; i <= idList.Count; i++)
                        {
                            bool isEqual = false;

                            foreach (int curID in idList)
                            {
                                if (curID == i)
                                {
                                    isEqual = true;
                                    break;
                                }
                            }

                            if (!isEqual)
                            {
                                leaseIndex = i;
                                break;
                            }
                        }

                        idList.Add(leaseIndex);
                    }
                    else
                    {
                        List<int> newList = new List<int>();

                        newList.Add(leaseIndex);
                        CentralConfigData.EditPannelListIDMapping.Add(viewModel.PanelID, newList);
                    }

                    // Each widget type gets its own default size, name and look. For Group, only
                    // the child list is taken from the template entry under the palette item's ID,
                    // and a Group without such an entry has no children.
                    CentralWidgetInfo uiItem = new CentralWidgetInfo();

                    uiItem.PanelID = viewModel.PanelID;
                    uiItem.ID = leaseIndex;
                    uiItem.WidgetType = widgetItem.WidgetType;

                    switch (uiItem.WidgetType)
                    {
                        case CentralWidgetType.Text:
                            uiItem.WidthSize = 80;
                            uiItem.HeightSize = 30;
                            uiItem.Name = "Text";
                            uiItem.FontSize = 20;
                            uiItem.ForeColor = "#FFFF0000";
                            break;
                        case CentralWidgetType.ImageState:
                            uiItem.WidthSize = 50;
                            uiItem.HeightSize = 50;
                            uiItem.Name = "ImageState";
                            uiItem.FontSize = 15;
                            uiItem.ForeColor = "#FFFF0000";
                            uiItem.EventType = DefineKeys.CentralStateEventType.None;
                            uiItem.BackImage = "state.png";
                            uiItem.OverImage = "state2.png";
                            uiItem.ClickImage = "state3.png";
                            break;
                        case CentralWidgetType.ImageClick:
                            uiItem.WidthSize = 50;
                            uiItem.HeightSize = 50;
                            uiItem.Name = "ImageClick";
                            uiItem.FontSize = 15;
                            uiItem.ForeColor = "#FFFF0000";
                            uiItem.ClickType = DefineKeys.CentralClickEventType.None;
                            uiItem.BackImage = "state.png";
                            uiItem.OverImage = "state2.png";
                            uiItem.ClickImage = "state3.png";
                            break;
                        case CentralWidgetType.Border:
                            uiItem.WidthSize = 200;
                            uiItem.HeightSize = 200;
                            uiItem.BackColor = "#FF00FF00";
                            uiItem.CornerRadius = "5";
                            uiItem.Name = "Border";
                            break;
                        case CentralWidgetType.Slider:
                            uiItem.WidthSize = 200;
                            uiItem.HeightSize = 20;
                            uiItem.Name = "Slider";
                            uiItem.StyleID = 0;
                            uiItem.MinValue = 0;
                            uiItem.MaxValue = 100;
                            uiItem.BackImage = "slider.png";
                            uiItem.OverImage = "slider2.png";
                            uiItem.ClickImage = "slider3.png";
                            break;
                        case CentralWidgetType.Marix:
                            uiItem.WidthSize = 1000;
                            uiItem.HeightSize = 600;
                            uiItem.Name = "Matrix";
                            uiItem.StyleID = 0;
                            uiItem.MinValue = 4;
                            uiItem.MaxValue = 10;
                            uiItem.BackImage = "matrix_back.png";
                            uiItem.OverImage = "port_nor.png";
                            uiItem.ClickImage = "port_select.png";
                            break;
                        case CentralWidgetType.Group:
                            if (CentralConfigData.TempleteIDUIIItemMapping.ContainsKey(widgetItem.ID))
                            {
                                uiItem.ChildrenInfoList = CentralConfigData.TempleteIDUIIItemMapping[widgetItem.ID];
                            }
                            break;
                    }

                    WidgetTemplate widget = new WidgetTemplate(uiItem);
                    
                    if (widget != null)
                    {
                        // The drop coordinates are truncated to whole pixels.
                        widget.SetPosition((int)offsetPosition.X, (int)offsetPosition.Y);
                        // The same six handlers are attached in AddWidgetItem, so dropped widgets
                        // and added widgets respond alike.
                        widget.UntempleteItemEvent += widget_UntempleteItemEvent;
                        widget.DeleteItemEvent += widget_DeleteItemEvent;
                        widget.SelectedItemEvent += widget_SelectedItemEvent;
                        widget.MouseLeftButtonDown += widget_MouseLeftButtonDown;
                        widget.MouseMove += widget_MouseMove;
                        widget.MouseLeftButtonUp += widget_MouseLeftButtonUp;
                        controlArea.Children.Add(widget);

                        // The new widget becomes the selection, which deselects the previous one.
                        DragItem = widget;
                    }
                }
            }
        }

        /// <summary>
        /// 增加图标项
        /// </summary>
        /// <param name="uiItem"></param>
        public void AddWidgetItem(CentralWidgetInfo uiItem)
        {
            // Registers a widget built elsewhere under its existing ID. Unlike a drop, no free ID
            // is chosen and duplicates are not checked, so the caller must pass an ID not already
            // in use on this panel. No position is set here.
            if (ControlArea != null)
            {
                if (CentralConfigData.EditPannelListIDMapping.ContainsKey(viewModel.PanelID))
                {
                    CentralConfigData.EditPannelListIDMapping[viewModel.PanelID].Add(uiItem.ID);
                }
                else
                {
                    CentralConfigData.EditPannelListIDMapping.Add(viewModel.PanelID, new List<int>());
                    CentralConfigData.EditPannelListIDMapping[viewModel.PanelID].Add(uiItem.ID);
                }

                // The widget is bound to this panel whatever PanelID it carried, so a later delete
                // frees its ID from this panel's list.
                uiItem.PanelID = viewModel.PanelID;

                WidgetTemplate view = new WidgetTemplate(uiItem);

                view.UntempleteItemEvent += widget_UntempleteItemEvent;
                view.DeleteItemEvent += widget_DeleteItemEvent;
                view.SelectedItemEvent += widget_SelectedItemEvent;
                view.MouseLeftButtonDown += widget_MouseLeftButtonDown;
                view.MouseMove += widget_MouseMove;
                view.MouseLeftButtonUp += widget_MouseLeftButtonUp;
                ControlArea.Children.Add(view);

                // The last widget added ends up selected; when a group is split, that is its last
                // child.
                DragItem = view;
            }
        }

        //相应删除事件
        private void widget_DeleteItemEvent(CentralWidgetInfo info, WidgetTemplate widget)
        {
            // Only a widget still on this panel's grid is removed. Its ID is then freed from the
            // list of the panel named in its info, which lets the next drop reuse that ID.
            if (ControlArea.Children.Contains(widget))
            {
                ControlArea.Children.Remove(widget);

                if (CentralConfigData.EditPannelListIDMapping.ContainsKey(info.PanelID))
                {
                    if (CentralConfigData.EditPannelListIDMapping[info.PanelID].Contains(info.ID))
                    {
                        CentralConfigData.EditPannelListIDMapping[info.PanelID].Remove(info.ID);
                    }
                }
            }
        }

        //选择了图标时相应事件
        private void widget_SelectedItemEvent(WidgetTemplate widget)
        {
            // Widgets that are not children of this panel's grid are ignored, so the selection
            // stays within this panel.
            if (ControlArea.Children.Contains(widget))
            {
                DragItem = widget;
            }
        }

        //响应解除组合事件
        private void widget_UntempleteItemEvent(List<CentralWidgetInfo> list, WidgetTemplate widget)
        {
            if (ControlArea.Children.Contains(widget))
            {
                // The group widget is removed and its id freed from the panel's id list. Each child
                // then takes the lowest id free on this panel, as a drop does, and is added through
                // AddWidgetItem.
                ControlArea.Children.Remove(widget);
                // Indexing the map directly expects this panel to already have an ID list; Drop
                // and AddWidgetItem create that list.
                List<int> idList = CentralConfigData.EditPannelListIDMapping[viewModel.PanelID];
                idList.Remove(widget.viewModel.WidgetInfo.ID);

                foreach (CentralWidgetInfo info in list)
                {
                    int leaseIndex = 0;
                    // AddWidgetItem appends each child's ID to this same list, so the next child
                    // skips it. With {2} left after group ID 0 is freed, three children get 0, 1
                    // and 3.
                    while (idList.Contains(leaseIndex))
                    {
                        leaseIndex++;
                    }

                    info.ID = leaseIndex;
                    AddWidgetItem(info);
                }
            }
        }

        //响应拖动事件
        private void widget_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            if (sender is WidgetTemplate)
            {
                DragItem = sender as WidgetTemplate;
                isDrag = true;
                // The grab offset is the pointer position on the panel minus the widget's
                // stored position. During a move, the pointer position on the panel minus this
                // offset gives the new position.
                dragOffset = Mouse.GetPosition(ControlArea);
                dragOffset.X -= DragItem.viewModel.PositionX;
                dragOffset.Y -= DragItem.viewModel.PositionY;
                // Capturing the mouse keeps move and up events coming to this widget even when a
                // fast drag leaves the pointer outside it.
                DragItem.CaptureMouse();
            }
        }

        //响应拖动事件
        private void widget_MouseMove(object sender, MouseEventArgs args)
        {
            if (isDrag)
            {
                // Moves the widget that raised the event, using the offset stored at mouse down.
                if (sender is WidgetTemplate || sender == DragItem)
                {
                    WidgetTemplate curItem = sender as WidgetTemplate;
                    Point currentPosition = Mouse.GetPosition(ControlArea);
                    // Positions are clamped at 0 so the widget cannot be dragged past the left or
                    // top edge; no right or bottom limit is applied. With offset (20, 30) and
                    // pointer (200, 25), the result is (180, 0).
                    double itemX = System.Math.Max(0, currentPosition.X - dragOffset.X);
                    double itemY = System.Math.Max(0, currentPosition.Y - dragOffset.Y);

                    curItem.SetPosition((int)itemX, (int)itemY);
                }
            }
        }

        //响应拖动事件
        private void widget_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            if (isDrag)
            {
                isDrag = false;

                // Capture is released only when the event comes from the selected widget, which is
                // the widget that took capture at mouse down.
                if (sender == DragItem)
                {
                    DragItem.ReleaseMouseCapture();
                }
            }
        }
    }
}
