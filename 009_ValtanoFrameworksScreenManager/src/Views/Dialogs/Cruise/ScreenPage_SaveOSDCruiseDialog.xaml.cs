/*
 * Lets the user build an OSD cruise by dragging entries from OSDList onto the cruise list, then
 * saves it through the view model. A drag is armed by a left-button press on an item. The next
 * preview mouse move hit-tests the list, puts a DragDropAdorner over rootGrid and runs DoDragDrop.
 * cruiseOSDList_Drop then adds a copy of the dropped entry to viewModel.CruiseOSDList.
 * Context-menu and double-click handlers remove entries or change their stay time through a
 * ScreenPage_SaveCruiseStayTimeDialog. Saving needs both bound text boxes free of validation
 * errors and at least two entries, and every way of closing ends in viewModel.Clear.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using EvdeVex.Common;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs.Cruise
{
    /// <summary>
    /// ScreenPage_SaveOSDCruiseDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_SaveOSDCruiseDialog : BaseDialog
    {
        /// <summary>
        /// Logger named after this class; the drag, drop and context-menu handlers catch any
        /// exception and log it here instead of letting it escape.
        /// </summary>
        ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public OSDCruiseInfo osdCruiseInfo;
        /// <summary>
        /// Set only while a drag is running, so non-null means a drag is in progress, which stops
        /// PreviewMouseMove from starting a second one; it is reset to null after DoDragDrop
        /// returns.
        /// </summary>
        private AdornerLayer mAdornerLayer;
        /// <summary>
        /// Armed by a left-button press on an OSD item and disarmed by the release or at the end of
        /// a drag, so moving the mouse alone never starts a drag.
        /// </summary>
        private bool IsCanDragOSD = false;
        public static object AdornerLayerLocker = new object();//轨迹装饰层锁

        private ScreenPage_SaveOSDCruiseDialogViewModel viewModel = new ScreenPage_SaveOSDCruiseDialogViewModel();

        public ScreenPage_SaveOSDCruiseDialog(int screenID, int cruiseID)
        {
            // Init gets this dialog plus the screen and cruise IDs before the XAML controls are
            // built; the view model becomes the DataContext only afterwards, so bindings resolve
            // against an initialised model.
            viewModel.Init(this, screenID, cruiseID);
            this.InitializeComponent();
            this.DataContext = viewModel;
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            this.ReleaseMouseCapture();//释放鼠标捕捉
            // Validation.GetHasError reports binding validation on the name and stay-time boxes;
            // an error on either shows the generic input-error box and nothing is saved.
            if ((!Validation.GetHasError(this.nameTxt)) && (!Validation.GetHasError(this.stayTxt)))
            {
                // A cruise needs at least two OSD entries: with 0 or 1 in the list only the count
                // message appears.
                if (this.viewModel.CruiseOSDList.Count < 2)
                {
                    ShowMessageDialog(Application.Current.FindResource("ScreenManager_Dialog_CruiseOSDNumber").ToString());
                }
                else
                {
                    // This handler does not close the dialog; closing with DialogResult true
                    // happens in SaveSuccess.
                    this.viewModel.SaveOSDCruise();
                }
            }
            else
            {
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
            }
        }

        /// <summary>
        /// Cancel clears the view model, reports false to the ShowDialog caller, then runs the base
        /// dialog's close handling before closing.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }
        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            });
        }

        #region OSD拖拽
        /// <summary>
        /// Starts a drag from OSDList. The guards run in order: drag armed, left button still down,
        /// some visual under the pointer, a ListViewItem above that visual, and no drag already
        /// running; if any fails the method returns without doing anything.
        /// </summary>
        private void OSDList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!IsCanDragOSD)
                {
                    return;
                }

                if (Mouse.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }
                Point curPos = e.GetPosition(OSDList);

                var hit = VisualTreeHelper.HitTest(OSDList, curPos);

                if (hit == null)
                {
                    return;
                }

                var item = VisualHelper.FindVisualParent<ListViewItem>(hit.VisualHit);
                if (item == null || mAdornerLayer != null)
                {
                    return;
                }

                item.IsSelected = true;
                OSDListItem itemData = item.DataContext as OSDListItem;

                if (mAdornerLayer != null)
                {
                    return;
                }
                // The adorner wraps the dragged ListViewItem and is placed in rootGrid's adorner
                // layer, so it is drawn above the dialog's content during the drag.
                DragDropAdorner mAdorner = new DragDropAdorner(item);

                mAdornerLayer = AdornerLayer.GetAdornerLayer(rootGrid);
                mAdornerLayer.Add(mAdorner);

                // The payload is the OSDListItem itself, which cruiseOSDList_Drop reads back by
                // that type. DoDragDrop blocks until the drop or cancel, so the cleanup below runs
                // once per drag.
                var dragData = new DataObject(itemData);
                DragDrop.DoDragDrop(OSDList, dragData, DragDropEffects.Copy);


                // Cleanup clears the in-progress marker and disarms the drag, so the next drag
                // needs a fresh button press.
                mAdornerLayer.Remove(mAdorner);
                mAdornerLayer = null;
                IsCanDragOSD = false;
            }
            catch (Exception err)
            {
                logger.Error(err.Message, err);
            }
        }

        /// <summary>
        /// Raised repeatedly while the drag runs; updating the layer keeps the adorner redrawn
        /// until the drag ends.
        /// </summary>
        private void OSDList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            try
            {
                if (mAdornerLayer != null)
                {
                    mAdornerLayer.Update();
                }
            }
            catch (Exception err)
            {
                logger.Error(err.Message, err);
            }
        }

        private void OSDItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsCanDragOSD = true;
        }

        private void OSDItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IsCanDragOSD = false;
        }
        #endregion OSD拖拽

        private void cruiseOSDList_Drop(object sender, DragEventArgs e)
        {

            try
            {
                OSDListItem dragData = e.Data.GetData(typeof(OSDListItem)) as OSDListItem;

                if (dragData != null)
                {
                    // As in the scene dialog, each drop builds a new item, so an OSD may be added
                    // several times, each starting with the default stay time at drop time.
                    OSDListItem item = new OSDListItem();
                    item.ID = dragData.ID;
                    item.Name = dragData.Name;
                    item.StayTime = this.viewModel.StayTime;
                    this.viewModel.CruiseOSDList.Add(item);
                    // Right after an Add the list holds at least one entry, so the empty-list hint
                    // is collapsed here.
                    if (this.viewModel.CruiseOSDList.Count > 0)
                    {
                        this.viewModel.TextInfoVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        this.viewModel.TextInfoVisible = Visibility.Visible;
                    }
                }

            }
            catch (Exception err)
            {
                logger.Error(err.Message, err);
            }
        }

        private void deleteOSD_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                MenuItem menu = e.OriginalSource as MenuItem;
                // The context menu's DataContext is the cruise entry it was opened on, and that
                // entry is what Remove is given.
                OSDListItem data = menu.DataContext as OSDListItem;
                if (data != null)
                {
                    this.viewModel.CruiseOSDList.Remove(data);
                    if (this.viewModel.CruiseOSDList.Count > 0)
                    {
                        this.viewModel.TextInfoVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        // Removing the last entry brings the empty-list hint back.
                        this.viewModel.TextInfoVisible = Visibility.Visible;
                    }
                }
            }
            catch (Exception err)
            {
                logger.Error(err.Message, err);
            }
        }

        /// <summary>
        /// Edits one entry's stay time in a modal dialog seeded with that entry's current value;
        /// the entry changes only when the dialog returns true, so cancelling keeps the old value.
        /// </summary>
        private void staytimeOSD_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menu = e.OriginalSource as MenuItem;
                OSDListItem data = menu.DataContext as OSDListItem;
                if (data != null)
                {
                    ScreenPage_SaveCruiseStayTimeDialog dialog = new ScreenPage_SaveCruiseStayTimeDialog(data.Name, data.StayTime);
                    dialog.Owner = Application.Current.MainWindow;//设置父窗口使之保持在父窗口上方
                    dialog.ShowInTaskbar = false;
                    dialog.ShowDialog();
                    if (dialog.DialogResult == true)
                    {
                        data.StayTime = dialog.StayTime;
                    }
                }
            }
            catch (Exception err)
            {
                logger.Error(err.Message, err);
            }
        }

        /// <summary>
        /// Reacts only when the click's original source is a Border whose DataContext is a cruise
        /// entry; clicks that land on other elements do nothing. Unlike the context menu, the
        /// dialog is seeded with the default viewModel.StayTime, not the entry's own value.
        /// </summary>
        private void cruiseOSDList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Border b = e.OriginalSource as Border;
                if (b != null)
                {
                    OSDListItem data = b.DataContext as OSDListItem;
                    if (data != null)
                    {
                        ScreenPage_SaveCruiseStayTimeDialog dialog = new ScreenPage_SaveCruiseStayTimeDialog(data.Name, this.viewModel.StayTime);
                        dialog.Owner = Application.Current.MainWindow;//设置父窗口使之保持在父窗口上方
                        dialog.ShowInTaskbar = false;
                        dialog.ShowDialog();
                        if (dialog.DialogResult == true)
                        {
                            data.StayTime = dialog.StayTime;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                logger.Error(err.Message, err);
            }
        }

        /// <summary>
        /// Runs on every close, including paths that already called Clear, so Clear can run twice
        /// for one dialog.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        /// <summary>
        /// The base close button is made to behave like Cancel: view model cleared and DialogResult
        /// false.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Ends the dialog with DialogResult true after a successful save, clearing the view model
        /// first like the other close paths.
        /// </summary>
        public void SaveSuccess(int num)
        {
            this.viewModel.Clear();
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }
    }
}
