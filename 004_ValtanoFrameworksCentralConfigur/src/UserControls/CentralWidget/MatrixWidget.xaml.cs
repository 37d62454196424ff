/*
 * A WPF matrix widget that keeps a CentralWidgetInfo in sync with a bound WidgetViewModel and lets
 * the user drag an input port onto an output port to produce a switching code. The constructor and
 * SetProperty copy settings into the view model. Both then call ChangeUIProperty, which fills the
 * input and output port lists. It takes them either from the stored lists or from the
 * MinValue/MaxValue counts, depending on the style. GetProperty copies the settings back out into
 * a new object. During a drag, the mouse-move handler places an adorner in the root's adorner
 * layer. The mAdornerLayer field is non-null for as long as the blocking DoDragDrop call runs. A
 * drop on an output item builds the code and raises either the inner or the outer event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using EvdeVex.Common.Utilitys;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget
{
    /// <summary>
    /// 矩阵状态窗体
    /// </summary>
    public partial class MatrixWidget : UserControl, IWidget
    {
        #region 日志对象
        /// <summary>
        /// Static logger named after the declaring type through reflection. Only the drag handlers'
        /// catch blocks write to it.
        /// </summary>
        private static EvdeVex.Common.LoggerManager.ValtanoLogger logger =
          new EvdeVex.Common.LoggerManager.ValtanoLogger(
              System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        /// <summary>
        /// Raised from a drop when ConnectionType is anything other than Inner. It passes Host,
        /// Port, the built code and CommandType.
        /// </summary>
        public delegate void OutterStateChangeEventHandler(string ip, string port, string code, int codeType);
        public event OutterStateChangeEventHandler OutterStateChangeEvent;
        /// <summary>
        /// Raised from a drop when ConnectionType is Inner. It passes Slot, the built code and
        /// CommandType.
        /// </summary>
        public delegate void InnerStateChangeEventHandler(string slot, string code, int codeType);
        public event InnerStateChangeEventHandler InnerStateChangeEvent;

        /// <summary>
        /// 绑定到前台界面上的属性
        /// </summary>
        private WidgetViewModel viewModel = new WidgetViewModel();

        /// <summary>
        /// 初始化控件
        /// </summary>
        /// <param name="widgetInfo">控件信息</param>
        /// <param name="validMarginPosition">是否有效的位置</param>
        public MatrixWidget(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            InitializeComponent();
            // 统一属性
            viewModel.ID = widgetInfo.ID;
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            // The widget type is always forced to Marix, whatever widgetInfo says.
            viewModel.WidgetType = CentralWidgetType.Marix;
            viewModel.BackImage = widgetInfo.BackImage;
            viewModel.ClickImage = widgetInfo.ClickImage;
            viewModel.OverImage = widgetInfo.OverImage;
            viewModel.FontSize = widgetInfo.FontSize;
            viewModel.ForeColor = widgetInfo.ForeColor;
            viewModel.BackColor = widgetInfo.BackColor;
            viewModel.CornerRadius = widgetInfo.CornerRadius;
            viewModel.StyleID = widgetInfo.StyleID;
            viewModel.MinValue = widgetInfo.MinValue;
            viewModel.MaxValue = widgetInfo.MaxValue;
            // These three are fixed and are not taken from widgetInfo. GetProperty and SetProperty
            // write the same constants, so a round trip never changes them.
            viewModel.EventType = CentralStateEventType.None;
            viewModel.StateType = CentralImageStateType.OneState;
            viewModel.ClickType = CentralClickEventType.None;
            //客户端与边缘节点控制属性
            viewModel.ConnectionType = widgetInfo.ConnectionType;
            viewModel.Host = widgetInfo.Host;
            viewModel.Port = widgetInfo.Port;
            viewModel.Slot = widgetInfo.Slot;

            viewModel.CommandType = widgetInfo.CommandType;
            viewModel.Command = widgetInfo.Command;
            viewModel.Command2 = widgetInfo.Command2;
            viewModel.Command3 = widgetInfo.Command3;
            viewModel.Command4 = widgetInfo.Command4;
            viewModel.Command5 = widgetInfo.Command5;
            // Runs before the DataContext is set, so the port lists and image paths are already
            // filled when binding first happens. Passing validMarginPosition through picks the
            // stored-list mode or the generated-list mode.
            ChangeUIProperty(widgetInfo, validMarginPosition);
            this.DataContext = viewModel;
        }
        /// <summary>
        /// 接收两个参数坐标[可编辑模式拖拽时使用]
        /// </summary>
        /// <param name="positionX"></param>
        /// <param name="positionY"></param>
        public void SetPosition(int positionX, int positionY)
        {
            // Only the view model coordinates change. PositionMargin is set only in
            // ChangeUIProperty's stored-list mode, so it is not recomputed here.
            viewModel.PositionX = positionX;
            viewModel.PositionY = positionY;
        }
        /// <summary>
        /// 获取控件的位置
        /// </summary>
        /// <returns>左上角的位置</returns>
        public Point GetPosition()
        {
            // Reports the position stored in the view model, not a value measured from the actual
            // layout.
            return new Point
                {
                    X = this.viewModel.PositionX,
                    Y = this.viewModel.PositionY
                };
        }
        /// <summary>
        /// 设置控件的大小,从左上角右下设置
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetSize(int width, int height)
        {
            // Values are stored as given, with no range check, so zero or negative sizes pass
            // straight through.
            viewModel.WidthSize = width;
            viewModel.HeightSize = height;
        }
        /// <summary>
        /// 获取控件属性
        /// </summary>
        /// <returns></returns>
        public CentralWidgetInfo GetProperty()
        {
            // Builds a fresh object from the view model, so changes the caller makes to the result
            // do not reach the widget.
            CentralWidgetInfo widgetInfo = new CentralWidgetInfo();
            widgetInfo.ID = viewModel.ID;
            widgetInfo.PanelID = viewModel.PanelID;
            widgetInfo.Name = viewModel.Name;
            widgetInfo.WidthSize = viewModel.WidthSize;
            widgetInfo.HeightSize = viewModel.HeightSize;
            widgetInfo.PositionX = viewModel.PositionX;
            widgetInfo.PositionY = viewModel.PositionY;
            widgetInfo.WidgetType = CentralWidgetType.Marix;
            widgetInfo.BackImage = viewModel.BackImage;
            widgetInfo.ClickImage = viewModel.ClickImage;
            widgetInfo.OverImage = viewModel.OverImage;
            widgetInfo.FontSize = viewModel.FontSize;
            widgetInfo.ForeColor = viewModel.ForeColor;
            widgetInfo.BackColor = viewModel.BackColor;
            widgetInfo.CornerRadius = viewModel.CornerRadius;
            widgetInfo.StyleID = viewModel.StyleID;
            widgetInfo.MinValue = viewModel.MinValue;
            widgetInfo.MaxValue = viewModel.MaxValue;
            //深Copy
            widgetInfo.InputList = new List<CentralMatrixPortItem>();
            // The loop relies on the view model's InputList being non-null, just as the Clear
            // calls in ChangeUIProperty do.
            foreach (CentralMatrixPortItem port in viewModel.InputList)
            {
                CentralMatrixPortItem temp = new CentralMatrixPortItem();
                temp.Name = port.Name;
                temp.ID = port.ID;
                widgetInfo.InputList.Add(temp);
            }
            widgetInfo.OutputList = new List<CentralMatrixPortItem>();
            foreach (CentralMatrixPortItem port in viewModel.OutputList)
            {
                CentralMatrixPortItem temp = new CentralMatrixPortItem();
                temp.Name = port.Name;
                temp.ID = port.ID;
                widgetInfo.OutputList.Add(temp);
            }
            widgetInfo.EventType = CentralStateEventType.None;
            widgetInfo.StateType = CentralImageStateType.OneState;
            widgetInfo.ClickType = CentralClickEventType.None;
            //客户端与边缘节点控制属性
            widgetInfo.ConnectionType = viewModel.ConnectionType;
            widgetInfo.Host = viewModel.Host;
            widgetInfo.Port = viewModel.Port;
            widgetInfo.Slot = viewModel.Slot;

            widgetInfo.CommandType = viewModel.CommandType;
            widgetInfo.Command = viewModel.Command;
            widgetInfo.Command2 = viewModel.Command2;
            widgetInfo.Command3 = viewModel.Command3;
            widgetInfo.Command4 = viewModel.Command4;
            widgetInfo.Command5 = viewModel.Command5;
            return widgetInfo;
        }
        /// <summary>
        /// Copies the same fields as the constructor, but it calls ChangeUIProperty in its default
        /// generated-list mode. Port lists are rebuilt from MinValue/MaxValue by style, and any
        /// InputList or OutputList in widgetInfo is ignored. PositionMargin is left unchanged.
        /// </summary>
        public void SetProperty(CentralWidgetInfo widgetInfo)
        {
            //统一属性
            viewModel.ID = widgetInfo.ID;
            viewModel.PanelID = widgetInfo.PanelID;
            viewModel.Name = widgetInfo.Name;
            viewModel.WidthSize = widgetInfo.WidthSize;
            viewModel.HeightSize = widgetInfo.HeightSize;
            viewModel.PositionX = widgetInfo.PositionX;
            viewModel.PositionY = widgetInfo.PositionY;
            viewModel.WidgetType = CentralWidgetType.Marix;
            viewModel.BackImage = widgetInfo.BackImage;
            viewModel.ClickImage = widgetInfo.ClickImage;
            viewModel.OverImage = widgetInfo.OverImage;
            viewModel.FontSize = widgetInfo.FontSize;
            viewModel.ForeColor = widgetInfo.ForeColor;
            viewModel.BackColor = widgetInfo.BackColor;
            viewModel.CornerRadius = widgetInfo.CornerRadius;
            viewModel.StyleID = widgetInfo.StyleID;
            viewModel.MinValue = widgetInfo.MinValue;
            viewModel.MaxValue = widgetInfo.MaxValue;
            viewModel.EventType = CentralStateEventType.None;
            viewModel.StateType = CentralImageStateType.OneState;
            viewModel.ClickType = CentralClickEventType.None;
            //客户端与边缘节点控制属性
            viewModel.ConnectionType = widgetInfo.ConnectionType;
            viewModel.Host = widgetInfo.Host;
            viewModel.Port = widgetInfo.Port;
            viewModel.Slot = widgetInfo.Slot;

            viewModel.CommandType = widgetInfo.CommandType;
            viewModel.Command = widgetInfo.Command;
            viewModel.Command2 = widgetInfo.Command2;
            viewModel.Command3 = widgetInfo.Command3;
            viewModel.Command4 = widgetInfo.Command4;
            viewModel.Command5 = widgetInfo.Command5;
            ChangeUIProperty(widgetInfo);
        }

        /// <summary>
        /// Derives display data from the view model. With validMarginPosition true, it sets the
        /// margin and takes the ports from widgetInfo. Otherwise it generates the ports from the
        /// counts according to StyleID.
        /// </summary>
        private void ChangeUIProperty(CentralWidgetInfo widgetInfo, bool validMarginPosition = false)
        {
            // The image path is absolute and built from Environment.CurrentDirectory at the moment
            // of the call. For example, BackImage "m.png" becomes "<current dir>\Images\m.png".
            viewModel.MatrixBackImage = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.BackImage);
            if (validMarginPosition)
            {
                // Margin string in the order left, top, right, bottom. PositionX 120 and PositionY
                // 40 give "120, 40, 0, 0".
                viewModel.PositionMargin = string.Format("{0}, {1}, 0, 0", viewModel.PositionX, viewModel.PositionY);
                // Both lists are cleared first, so calling this again does not add duplicate
                // ports.
                viewModel.InputList.Clear();
                viewModel.OutputList.Clear();
                if (widgetInfo.InputList != null)
                {
                    // The caller's port objects are added as they are, not as copies, and their
                    // paths are overwritten. The caller's list and the view model therefore share
                    // and change the same items.
                    foreach (CentralMatrixPortItem port in widgetInfo.InputList)
                    {
                        // In both modes a port's normal icon comes from OverImage and its selected
                        // icon from ClickImage.
                        port.IconPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.OverImage);
                        port.SelectedPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.ClickImage);
                        viewModel.InputList.Add(port);
                    }
                }
                if (widgetInfo.OutputList != null)
                {
                    foreach (CentralMatrixPortItem port in widgetInfo.OutputList)
                    {
                        port.IconPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.OverImage);
                        port.SelectedPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.ClickImage);
                        viewModel.OutputList.Add(port);
                    }
                }
            }
            else
            {
                // A StyleID that matches neither case leaves both port lists exactly as they were.
                switch (viewModel.StyleID)
                {
                    // MinValue is the number of inputs and MaxValue the number of outputs. Names
                    // start at 1 but IDs start at 0, so MinValue 3 gives IDs 0, 1, 2 named 输入1 to
                    // 输入3. A count of zero or less produces an empty list.
                    case (int)CentralWidgetStyleEventType.MatriXStyle0:
                        //修改输出输入的接口数据
                        viewModel.InputList.Clear();
                        for (int i = 0; i < viewModel.MinValue; i++)
                        {
                            CentralMatrixPortItem port = new CentralMatrixPortItem();
                            port.Name = string.Format("输入{0}", i + 1);
                            port.ID = i;
                            port.IconPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.OverImage);
                            port.SelectedPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.ClickImage);
                            viewModel.InputList.Add(port);
                        }
                        viewModel.OutputList.Clear();
                        for (int i = 0; i < viewModel.MaxValue; i++)
                        {
                            CentralMatrixPortItem port = new CentralMatrixPortItem();
                            port.Name = string.Format("输出{0}", i + 1);
                            port.ID = i;
                            port.IconPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.OverImage);
                            port.SelectedPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.ClickImage);
                            viewModel.OutputList.Add(port);
                        }
                        break;
                    // IDs here start at 1 and match the names, so MinValue 3 gives IDs 1, 2, 3.
                    // Because the ID is what a drop passes to MatrixCommandToCode, the style
                    // decides whether the IDs in the code start at 0 or 1.
                    case (int)CentralWidgetStyleEventType.MatriXStyle1:
                        //修改输出输入的接口数据
                        viewModel.InputList.Clear();
                        for (int i = 1; i <= viewModel.MinValue; i++)
                        {
                            CentralMatrixPortItem port = new CentralMatrixPortItem();
                            port.Name = string.Format("输入{0}", i);
                            port.ID = i;
                            port.IconPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.OverImage);
                            port.SelectedPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.ClickImage);
                            viewModel.InputList.Add(port);
                        }
                        viewModel.OutputList.Clear();
                        for (int i = 1; i <= viewModel.MaxValue; i++)
                        {
                            CentralMatrixPortItem port = new CentralMatrixPortItem();
                            port.Name = string.Format("输出{0}", i);
                            port.ID = i;
                            port.IconPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.OverImage);
                            port.SelectedPath = string.Format(@"{0}\Images\{1}", System.Environment.CurrentDirectory, viewModel.ClickImage);
                            viewModel.OutputList.Add(port);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Non-null only while a drag started from the input list is in progress. The mouse-move
        /// handler checks it so a second drag cannot start during the first.
        /// </summary>
        private AdornerLayer mAdornerLayer;

        /// <summary>
        /// A drag starts on the first mouse move with the left button held over an input item.
        /// There is no minimum distance before it begins.
        /// </summary>
        private void OnPreviewListBoxMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Reads the current button state from the device, not from the event arguments.
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }
                //输入矩阵
                Point mousePos = e.GetPosition(inListbox);
                // Hit-tests at the pointer position inside the input list. The result is null over
                // empty areas, and then nothing happens.
                HitTestResult hitTestResult = VisualTreeHelper.HitTest(inListbox, mousePos);
                if (hitTestResult == null)
                {
                    return;
                }
                // Walks up from the hit visual to its ListBoxItem and looks for a StackPanel
                // inside it. A drag only starts when both are found.
                ListBoxItem listItem = VisualHelper.FindVisualParent<ListBoxItem>(hitTestResult.VisualHit);
                StackPanel contentStack = VisualHelper.FindVisualChild<StackPanel>(listItem);
                if (listItem == null || contentStack == null)
                {
                    return;
                }
                // Guards against starting a drag while one is already in progress.
                if (mAdornerLayer != null)
                {
                    return;
                }
                // Selects the dragged item so it shows as selected while the drag runs.
                listItem.IsSelected = true;
                CentralMatrixPortItem data = listItem.DataContext as CentralMatrixPortItem;
                if (mAdornerLayer != null)
                {
                    return;
                }
                // 为将要拖动的合适的位置绑定上 Adorner      
                PordDragDropAdorner adorner = new PordDragDropAdorner(listItem,90,90);
                mAdornerLayer = AdornerLayer.GetAdornerLayer(root);
                mAdornerLayer.Add(adorner);
                DataObject dataObject = new
                      DataObject(data);
                // DoDragDrop blocks until the drop completes or is cancelled. The data carried is
                // the input CentralMatrixPortItem with the Copy effect. Only after it returns are
                // the adorner removed and the field cleared, which allows the next drag.
                DragDrop.DoDragDrop(inListbox, dataObject, DragDropEffects.Copy);
                mAdornerLayer.Remove(adorner);
                mAdornerLayer = null;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failure ends the handler quietly.
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Called repeatedly while the drag runs and asks the adorner layer to re-render. It does
        /// nothing when no drag from the input list is active.
        /// </summary>
        private void inListbox_QueryContinueDrag_1(object sender, QueryContinueDragEventArgs e)
        {
            try
            {
                if (mAdornerLayer != null)
                {
                    mAdornerLayer.Update();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Attached to each output item's Grid, whose DataContext is the target output port. It
        /// resets that port's highlight, selects the item under the pointer, reads the dragged
        /// input port and turns the input/output pair into a code.
        /// </summary>
        private void outListbox_Drop_1(object sender, DragEventArgs e)
        {
            Grid sourceGrid = sender as Grid;
            if (sourceGrid == null) 
            {
                return;
            }
            CentralMatrixPortItem sourceItem = sourceGrid.DataContext as CentralMatrixPortItem;
            if (sourceItem != null)
            {
                // Clears the green highlight that DragEnter set on this output port.
                sourceItem.DragedColor = "Transparent";
                // Clears the selection first, so only the item under the pointer ends up selected
                // as the target.
                outListbox.UnselectAll();
                //获取当前鼠标位置
                Point mousePos = e.GetPosition(outListbox);
                HitTestResult hitTestResult = VisualTreeHelper.HitTest(outListbox, mousePos);
                if (hitTestResult == null)
                {
                    return;
                }
                ListBoxItem listItem = VisualHelper.FindVisualParent<ListBoxItem>(hitTestResult.VisualHit);
                if (listItem != null)
                {
                    listItem.IsSelected = true;
                }
                // Reads the payload by type. If the drag carried no CentralMatrixPortItem the
                // result is null, and no code is built or sent.
                CentralMatrixPortItem data = e.Data.GetData(typeof(CentralMatrixPortItem)) as CentralMatrixPortItem;
                if (data != null)
                {
                    // The code is built from Command, Command2, Command3, the input port ID, the
                    // output port ID and CommandType; Command4 and Command5 are not used here.
                    // Dragging 输入2 to 输出3 passes IDs 2 and 3 under style 1, but 1 and 2 under
                    // style 0.
                    string temp = CentralCommandHelper.MatrixCommandToCode(viewModel.Command,
                                viewModel.Command2, viewModel.Command3,
                                data.ID, sourceItem.ID,
                                viewModel.CommandType);
                    // Only one event is raised per drop. Inner sends the code to the slot, and
                    // any other connection type sends it to Host and Port. With no subscriber the
                    // code is discarded.
                    if (viewModel.ConnectionType == CentralConnectionType.Inner)
                    {
                        if (InnerStateChangeEvent != null)
                        {
                            InnerStateChangeEvent(viewModel.Slot, temp, viewModel.CommandType);
                        }
                    }
                    else
                    {
                        if (OutterStateChangeEvent != null)
                        {
                            OutterStateChangeEvent(viewModel.Host, viewModel.Port, temp, viewModel.CommandType);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Highlights the output port under the drag by setting its DragedColor to a green ARGB
        /// string. DragLeave and Drop set it back to Transparent.
        /// </summary>
        private void outListbox_DragEnter_1(object sender, DragEventArgs e)
        {
            Grid sourceGrid = sender as Grid;
            if (sourceGrid == null)
            {
                return;
            }
            CentralMatrixPortItem sourceItem = sourceGrid.DataContext as CentralMatrixPortItem;
            if (sourceItem != null)
            {
                sourceItem.DragedColor = "#FF16E60C";
            }
        }

        /// <summary>
        /// Removes the highlight when the drag moves off this output port without dropping.
        /// </summary>
        private void outListbox_DragLeave_1(object sender, DragEventArgs e)
        {
            Grid sourceGrid = sender as Grid;
            if (sourceGrid == null)
            {
                return;
            }
            CentralMatrixPortItem sourceItem = sourceGrid.DataContext as CentralMatrixPortItem;
            if (sourceItem != null)
            {
                sourceItem.DragedColor = "Transparent";
            }
        }
    }
}
