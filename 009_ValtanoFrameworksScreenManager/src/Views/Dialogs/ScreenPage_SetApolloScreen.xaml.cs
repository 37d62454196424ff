/*
 * Dialog for editing which physical port channel each logical signal in the view model's
 * SignalList maps to. The constructor builds LogicalIDLPMapping, keyed by signal ID, from the
 * global AthenaIIData mapping or else from the list itself, and snapshots every signal's PortID.
 * Dragging a port from PhyPortList onto a signal rewrites both its mapping entry and its PortID.
 * New and Delete keep the mapping in step with the list, and a static view-model event rebuilds
 * it. OK sends the mapping to AthenaIIService and keeps the edits, while any other close lets
 * OnClosed write the snapshot PortIDs back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.Theme.Controls;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.Models;
using System.Reflection;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_SetApolloScreen.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_SetApolloScreen : BaseDialog
    {
        #region Variables

        private ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Non-null only while a drag started by this dialog is running; PreviewMouseMove checks it
        /// so a second drag cannot start, and QueryContinueDrag redraws through it.
        /// </summary>
        private AdornerLayer mAdornerLayer;
        public static object AdornerLayerLocker = new object();
        /// <summary>
        /// Replaced in the constructor by the view model passed in, so the instance created here is
        /// not kept.
        /// </summary>
        private ApolloScreenPageViewModel viewModels = new ApolloScreenPageViewModel();
        /// <summary>
        /// New and Delete call its AddSignal and DeleteCurrentItem, then bring LogicalIDLPMapping
        /// in line with the signal list.
        /// </summary>
        private ApolloScreenPage ViewDialog;
        /// <summary>
        /// Working copy of the signal-to-port mapping, keyed by logical signal ID; entries are new
        /// objects, so editing them leaves the AthenaIIData entries they were copied from
        /// unchanged.
        /// </summary>
        private Dictionary<int, ApolloSignalMappingInfo> LogicalIDLPMapping = new Dictionary<int, ApolloSignalMappingInfo>();
        /// <summary>
        /// Holds the ID and PortID of each signal as they were at open. OnClosed writes these port
        /// IDs back unless OK was pressed.
        /// </summary>
        private List<SignalListItem> SignalListBk = new List<SignalListItem>();
        /// <summary>
        /// Set only by OK; when it is false at close, OnClosed restores the snapshot PortIDs.
        /// </summary>
        private bool IsModified = false;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="page"></param>
        /// <param name="viewModel"></param>
        public ScreenPage_SetApolloScreen(ApolloScreenPage page, ApolloScreenPageViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // The event is static, so this subscription keeps the dialog reachable until OnClosed
            // removes it.
            ApolloScreenPageViewModel.OnNotifySignalChangedEvent += new ApolloScreenPageViewModel.NotifySignalChangedHandler(ViewModels_OnNotifySignalChangedEvent);
            // Must be assigned before the two init calls below, since both read
            // viewModels.SignalList.
            viewModels = viewModel;
            ViewDialog = page;
            //logicalid与phyid的键值保持相同，phyid保存了子卡的id
            InitLogicalIDLPMapping();
            InitBKSignalList();
        }

        /// <summary>
        /// 初始化逻辑id与通道的对应关系
        /// </summary>
        private void InitLogicalIDLPMapping()
        {
            LogicalIDLPMapping.Clear();
            // The global mapping is used whenever it has any entries, and its values are copied
            // field by field into new objects.
            if(AthenaIIData.SignalIDPhysicalIDMapping != null && AthenaIIData.SignalIDPhysicalIDMapping.Count > 0)
            {
                foreach(KeyValuePair<int, ApolloSignalMappingInfo> pair in AthenaIIData.SignalIDPhysicalIDMapping)
                {
                    ApolloSignalMappingInfo info = new ApolloSignalMappingInfo();
                    info.LogicalSignalID = pair.Value.LogicalSignalID;
                    info.LogicalSignalName = pair.Value.LogicalSignalName;
                    info.PhysicalSignalID = pair.Value.PhysicalSignalID;
                    info.SubPhysicalSignalID = pair.Value.SubPhysicalSignalID;
                    if(!LogicalIDLPMapping.ContainsKey(pair.Key))
                    {
                        LogicalIDLPMapping.Add(pair.Key, info);
                    }
                }
            }
            else
            {
                //如果没有配置关系，则从界面nmos默认值中获取
                foreach(SignalListItem item in viewModels.SignalList)
                {
                    ApolloSignalMappingInfo info = new ApolloSignalMappingInfo();
                    info.LogicalSignalID = item.ID;
                    info.LogicalSignalName = item.Name;
                    info.PhysicalSignalID = item.PortID;
                    // The list supplies only a port, so no sub-port is recorded.
                    info.SubPhysicalSignalID = 0;
                    // If a signal ID repeats in the list, its first entry stays.
                    if(!LogicalIDLPMapping.ContainsKey(item.ID))
                    {
                        LogicalIDLPMapping.Add(item.ID, info);
                    }
                }
            }
        }

        /// <summary>
        /// Discards the mapping and rebuilds it from the list's PortIDs. Dropped ports survive
        /// because Drop also writes item.PortID, but any SubPhysicalSignalID copied from the global
        /// mapping becomes 0, and keys not in the list disappear.
        /// </summary>
        private void UpdateSignalLPMappingInfo()
        {
            LogicalIDLPMapping.Clear();
            foreach(SignalListItem item in viewModels.SignalList)
            {
                ApolloSignalMappingInfo info = new ApolloSignalMappingInfo();
                info.LogicalSignalID = item.ID;
                info.LogicalSignalName = item.Name;
                info.PhysicalSignalID = item.PortID;
                info.SubPhysicalSignalID = 0;
                if(!LogicalIDLPMapping.ContainsKey(item.ID))
                {
                    LogicalIDLPMapping.Add(item.ID, info);
                }
            }
        }

        /// <summary>
        /// Keeps only ID and PortID for each signal, which is all UpdateCurrentSignalList needs to
        /// undo port changes.
        /// </summary>
        private void InitBKSignalList()
        {
            SignalListBk.Clear();
            foreach(SignalListItem item in viewModels.SignalList)
            {
                SignalListItem data = new SignalListItem();
                data.ID = item.ID;
                data.PortID = item.PortID;
                SignalListBk.Add(data);
            }
        }

        /// <summary>
        /// Puts back the snapshot PortID for each signal whose ID is in the snapshot; signals added
        /// after opening keep their PortID. For example, signal 3 opened on port 5 and dropped onto
        /// port 7 returns to 5.
        /// </summary>
        private void UpdateCurrentSignalList()
        {
            foreach(SignalListItem item in viewModels.SignalList)
            {
                foreach(SignalListItem backup in SignalListBk)
                {
                    if(backup.ID == item.ID)
                    {
                        item.PortID = backup.PortID;
                    }
                }
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Raised through the static view-model event, and rebuilds the whole mapping from the
        /// current list.
        /// </summary>
        private void ViewModels_OnNotifySignalChangedEvent()
        {
            UpdateSignalLPMappingInfo();
        }

        private void NewBtn_Click(object sender, RoutedEventArgs e)
        {
            ViewDialog.AddSignal();
            // Adds an entry for any signal that has none, which picks up the new signal without
            // overwriting entries that carry dropped ports.
            foreach(SignalListItem item in viewModels.SignalList)
            {
                if(!LogicalIDLPMapping.ContainsKey(item.ID))
                {
                    ApolloSignalMappingInfo info = new ApolloSignalMappingInfo();
                    info.LogicalSignalID = item.ID;
                    info.LogicalSignalName = item.Name;
                    info.PhysicalSignalID = item.PortID;
                    info.SubPhysicalSignalID = 0;
                    LogicalIDLPMapping.Add(item.ID, info);
                }
            }
        }

        private void DeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            // SignalList here is the XAML list control, not the view model's collection; when
            // nothing is selected, the click does nothing.
            SignalListItem item = this.SignalList.SelectedItem as SignalListItem;
            if(item == null)
            {
                return;
            }
            ViewDialog.DeleteCurrentItem(item);
            if(LogicalIDLPMapping.ContainsKey(item.ID))
            {
                // Removing the entry keeps the deleted signal out of the list that OK sends.
                LogicalIDLPMapping.Remove(item.ID);
            }
        }

        private void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            string content = "重置通道可能改变通道映射关系，请谨慎操作！";
            MessageResult result = BaseMessageBox.Show(new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Operation_Tip").ToString(),
                ContentText = content,
                MessageIconType = MessageIconType.Warning,
                MessageType = MessageType.OKCancel
            });
            if(result == MessageResult.OK)
            {
                // Runs only when the user confirms; the reset goes straight to the service, and
                // this dialog's mapping and snapshot stay as they are.
                AthenaIIService.SetApolloSignalListReset();
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Leaves IsModified false so OnClosed restores the snapshot PortIDs.
            IsModified = false;
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            if (LogicalIDLPMapping == null)
            {
                return;
            }
            List<ApolloSignalMappingInfo> logicalIDMappingList = new List<ApolloSignalMappingInfo>();
            // Every entry is sent, including signals whose port was never changed.
            foreach (ApolloSignalMappingInfo mappingInfo in LogicalIDLPMapping.Values)
            {
                logicalIDMappingList.Add(mappingInfo);
            }
            //更新界面右侧显示
            foreach (SignalListItem item in viewModels.SignalList)
            {
                // Items without a mapping entry keep their current PortID.
                if (LogicalIDLPMapping.ContainsKey(item.ID))
                {
                    item.PortID = LogicalIDLPMapping[item.ID].PhysicalSignalID;
                }
            }
            // Set before closing so that OnClosed keeps these PortIDs instead of restoring the
            // snapshot.
            IsModified = true;
            AthenaIIService.SetLogicalInputSignalMapping(logicalIDMappingList);
            // The caller gets false here as well as on Cancel and the close button, so
            // DialogResult does not show whether OK was pressed.
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// ShowMessageDialog
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessageDialog(string message)
        {
            BaseMessageConfig config = new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            };
            BaseMessageBox.Show(config);
        }

        protected override void CloseButtonEvent()
        {
            // IsModified is not touched, so closing here restores the snapshot unless OK already
            // ran.
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Removal works with a new delegate because delegates to the same method on the same
            // instance compare equal.
            ApolloScreenPageViewModel.OnNotifySignalChangedEvent -= new ApolloScreenPageViewModel.NotifySignalChangedHandler(ViewModels_OnNotifySignalChangedEvent);
            // Unless OK was pressed, this writes the snapshot port IDs back into the list.
            if (!IsModified)
            {
                UpdateCurrentSignalList();
            }
            base.OnClosed(e);
        }


        #endregion

        #region Physical Port List Drag-Drop

        /// <summary>
        /// 实现拖拽ListView中的一项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PhysicalPortList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            //检查拖动是否开始，并启动它。
            try
            {
                // Runs on every mouse move in the port list; a drag starts only while the left
                // button is down over a list row.
                if (System.Windows.Input.Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    Point currentPosition = e.GetPosition(this.PhyPortList);
                    HitTestResult result = VisualTreeHelper.HitTest(this.PhyPortList, currentPosition);
                    if (result == null)
                        return;

                    // Hit testing returns the innermost visual, so the code walks up to the row
                    // that contains it.
                    ListViewItem lvi = VisualHelper.FindVisualParent<ListViewItem>(result.VisualHit);
                    if (lvi != null && mAdornerLayer == null)
                    {
                        lvi.IsSelected = true;
                        AthenaII_IOSubBoard obj = lvi.DataContext as AthenaII_IOSubBoard;
                        if (mAdornerLayer != null)
                            return;

                        // The adorner goes on rootGrid's layer so the dragged row's image can move
                        // over the whole dialog.
                        DragDropAdorner adorner = new DragDropAdorner(lvi);
                        mAdornerLayer = AdornerLayer.GetAdornerLayer(this.rootGrid);
                        mAdornerLayer.Add(adorner);

                        DataObject data = new DataObject(obj);
                        // DoDragDrop blocks until the drop or cancel, so the adorner is removed
                        // and mAdornerLayer cleared only after the drag ends, which lets the next
                        // drag start.
                        DragDrop.DoDragDrop(this.PhyPortList, data, DragDropEffects.Copy);
                        mAdornerLayer.Remove(adorner);
                        mAdornerLayer = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors raised while starting a drag are logged, not rethrown.
                logger.Error(ex.Message, ex);
            }
        }

        private void PhysicalPortList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            try
            {
                if (mAdornerLayer != null)
                {
                    // Raised repeatedly during the drag, and redrawing keeps the adorner current.
                    mAdornerLayer.Update();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void PhyPortList_Drop(object sender, DragEventArgs e)
        {
            try
            {
                AthenaII_IOSubBoard physicalPort = e.Data.GetData(typeof(AthenaII_IOSubBoard)) as AthenaII_IOSubBoard;
                // The target is the element under the pointer, and its DataContext must be a
                // SignalListItem, so only drops onto a signal row take effect.
                SignalListItem item = (e.OriginalSource as FrameworkElement).DataContext as SignalListItem;
                if (physicalPort != null && item != null)
                {
                    ApolloSignalMappingInfo mappingInfo = new ApolloSignalMappingInfo();
                    mappingInfo.PhysicalSignalID = physicalPort.Channel;
                    mappingInfo.LogicalSignalID = item.ID;
                    mappingInfo.LogicalSignalName = item.Name;
                    mappingInfo.SubPhysicalSignalID = 0;
                    if (!LogicalIDLPMapping.ContainsKey(item.ID))
                    {
                        LogicalIDLPMapping.Add(item.ID, mappingInfo);
                    }
                    else
                    {
                        // An existing entry is edited in place and keeps its LogicalSignalID.
                        LogicalIDLPMapping[item.ID].LogicalSignalName = mappingInfo.LogicalSignalName;
                        LogicalIDLPMapping[item.ID].PhysicalSignalID = mappingInfo.PhysicalSignalID;
                        LogicalIDLPMapping[item.ID].SubPhysicalSignalID = mappingInfo.SubPhysicalSignalID;
                    }

                    // This also updates the displayed port at once, and it is the value OnClosed
                    // reverts unless OK is pressed. For example, dropping channel 7 on signal 3
                    // sets both mapping[3].PhysicalSignalID and PortID to 7.
                    item.PortID = physicalPort.Channel;
                    // Type and IsValid follow the channel only if AthenaIIData knows it; otherwise
                    // they keep their previous values.
                    if (AthenaIIData.PhysicalIDInfoMapping.ContainsKey(physicalPort.Channel))
                    {
                        item.Type = AthenaIIData.PhysicalIDInfoMapping[physicalPort.Channel].Type;
                        item.IsValid = AthenaIIData.PhysicalIDInfoMapping[physicalPort.Channel].IsValid;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        #endregion
    }
}
