/*
 * Lets the user build a scene cruise from the scene list handed to the constructor and save it
 * through the view model. Scenes are dragged from sceneList onto the cruise list. A left-button
 * press arms IsCanDragScene, and the next preview mouse move shows an adorner over rootGrid and
 * runs a blocking DoDragDrop. cruiseSceneList_Drop turns each dropped SceneListItem into a new
 * CruiseSceneItem with the default stay time. Opening a scene's tooltip fills in its image from
 * the shared scene mapping, or asks AthenaIIService for its details. Saving needs valid name and
 * stay-time inputs and at least two scenes, and every close clears the view model.
 */
using System;
using System.Collections.ObjectModel;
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
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using EvdeVex.Common;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_SaveCruiseDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_SaveCruiseDialog : BaseDialog
    {
        /// <summary>
        /// Logger named after this class; the tooltip-free drag, drop and context-menu handlers
        /// catch any exception and log it here instead of letting it escape.
        /// </summary>
        ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public CruiseInfo cruiseInfo;
        /// <summary>
        /// Set only while a drag is running; non-null blocks a second drag from starting and is
        /// reset after DoDragDrop returns.
        /// </summary>
        private AdornerLayer mAdornerLayer;
        /// <summary>
        /// Armed by a left-button press on a scene item and disarmed by the release or at the end
        /// of a drag, so mouse movement alone never starts one.
        /// </summary>
        private bool IsCanDragScene = false;
        public static object AdornerLayerLocker = new object();//轨迹装饰层锁
        private ScreenPage_SaveCruiseDialogViewModel viewModel = new ScreenPage_SaveCruiseDialogViewModel();

        public ScreenPage_SaveCruiseDialog(int screenID, int cruiseID, ObservableCollection<SceneListItem> sceneList)
        {
            // The caller's scene list goes to Init together with this dialog and both IDs before
            // the XAML is built; the view model becomes DataContext only after
            // InitializeComponent, so bindings see the initialised lists.
            viewModel.Init(this, screenID, cruiseID, sceneList);
            this.InitializeComponent();
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.ReleaseMouseCapture();//释放鼠标捕捉
            // Either text box carrying a binding validation error shows the generic input-error
            // box instead of saving.
            if ((!Validation.GetHasError(this.nameTxt)) && (!Validation.GetHasError(this.stayTxt)))
            {
                // A cruise needs at least two scenes; with 0 or 1 only the count message is shown.
                if (this.viewModel.CruiseSceneList.Count < 2)
                {
                    ShowMessageDialog(Application.Current.FindResource("ScreenManager_Scene_CruiseSceneNumber").ToString());
                }
                else
                {
                    // This handler does not close the dialog; closing with DialogResult true
                    // happens in SaveSuccess.
                    this.viewModel.SavCruise();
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

        /// <summary>
        /// Cancel clears the view model, reports false to the ShowDialog caller, then runs the base
        /// close handling before closing.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// The base close button is made to behave exactly like Cancel.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            this.DialogResult = false;
            base.CloseButtonEvent();
            this.Close();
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
        /// Ends the dialog with DialogResult true after a successful save, clearing the view model
        /// first like the other close paths.
        /// </summary>
        public void SaveSuccess()
        {
            this.viewModel.Clear();
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }


        #region 场景详情
        /// <summary>
        /// Fills a scene's preview image when its tooltip opens. Items already flagged IsUpdated
        /// are skipped, as are scene IDs not present in AthenaIIData.SceneIDSceneInfoMapping.
        /// </summary>
        private void SceneItemToolTip_Opened(object sender, RoutedEventArgs e)
        {
            ToolTip tooltip = e.OriginalSource as ToolTip;
            SceneListItem itemData = tooltip.DataContext as SceneListItem;
            if (itemData != null && !itemData.IsUpdated)
            {
                if (AthenaIIData.SceneIDSceneInfoMapping.ContainsKey(itemData.ID))
                {
                    SceneInfo info = AthenaIIData.SceneIDSceneInfoMapping[itemData.ID];
                    // When the mapped SceneInfo already has image data it is copied onto the list
                    // item; otherwise the service is asked for the scene's details, and this
                    // handler assigns no image on that branch.
                    if (info.ImageData != null)
                    {
                        itemData.ImageData = info.ImageData;
                    }
                    else
                    {
                        AthenaIIService.QuerySceneDetailInfo(info);
                    }
                }
            }
        }
        #endregion 场景详情

        #region 场景拖拽
        /// <summary>
        /// Starts a drag from sceneList. The guards run in order: drag armed, left button still
        /// down, some visual under the pointer, a ListViewItem above it, and no drag already
        /// running; if any fails the method returns without doing anything.
        /// </summary>
        private void sceneList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!IsCanDragScene)
                {
                    return;
                }

                if (Mouse.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }
                Point curPos = e.GetPosition(sceneList);

                var hit = VisualTreeHelper.HitTest(sceneList, curPos);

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
                SceneListItem itemData = item.DataContext as SceneListItem;

                if (mAdornerLayer != null)
                {
                    return;
                }
                // The adorner wraps the dragged ListViewItem and lives in rootGrid's adorner
                // layer, so it is drawn above the dialog's content during the drag.
                DragDropAdorner mAdorner = new DragDropAdorner(item);

                mAdornerLayer = AdornerLayer.GetAdornerLayer(rootGrid);
                mAdornerLayer.Add(mAdorner);

                // The payload is the SceneListItem itself, read back by that type in
                // cruiseSceneList_Drop. DoDragDrop blocks until the drop or cancel, so the cleanup
                // below runs once per drag.
                var dragData = new DataObject(itemData);
                DragDrop.DoDragDrop(sceneList, dragData, DragDropEffects.Copy);


                // Cleanup clears the in-progress marker and disarms the drag, so the next drag
                // needs a new button press.
                mAdornerLayer.Remove(mAdorner);
                mAdornerLayer = null;
                IsCanDragScene = false;
            }
            catch (Exception err)
            {
                logger.Error(err.Message, err);
            }
        }

        /// <summary>
        /// Raised repeatedly during the drag; updating the layer keeps the adorner redrawn.
        /// </summary>
        private void sceneList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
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

        private void SceneItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsCanDragScene = true;
        }

        private void SceneItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IsCanDragScene = false;
        }
        #endregion 场景拖拽

        /// <summary>
        /// Converts the dropped SceneListItem into a new CruiseSceneItem with ID and name copied
        /// and the stay time taken from viewModel.StayTime at drop time. Dropping the same scene
        /// twice therefore yields two independent entries, and a later change to the default leaves
        /// existing entries alone.
        /// </summary>
        private void cruiseSceneList_Drop(object sender, DragEventArgs e)
        {

            try
            {
                SceneListItem dragData = e.Data.GetData(typeof(SceneListItem)) as SceneListItem;

                if (dragData != null)
                {
                    CruiseSceneItem item = new CruiseSceneItem();
                    item.ID = dragData.ID;
                    item.Name = dragData.Name;
                    item.StayTime = this.viewModel.StayTime;
                    this.viewModel.CruiseSceneList.Add(item);
                    // Right after an Add the list holds at least one entry, so the empty-list hint
                    // is collapsed here.
                    if (this.viewModel.CruiseSceneList.Count > 0)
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

        private void deleteScene_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menu = e.OriginalSource as MenuItem;
                // The context menu's DataContext is the cruise entry it was opened on; a
                // source-list SceneListItem fails this cast and nothing is removed.
                CruiseSceneItem data = menu.DataContext as CruiseSceneItem;
                if (data != null)
                {
                    this.viewModel.CruiseSceneList.Remove(data);
                    if (this.viewModel.CruiseSceneList.Count > 0)
                    {
                        this.viewModel.TextInfoVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        // Removing the last scene brings the empty-list hint back.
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
        /// Edits one cruise entry's stay time in a modal dialog seeded with that entry's current
        /// value; the entry changes only when the dialog returns true.
        /// </summary>
        private void staytimeScene_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menu = e.OriginalSource as MenuItem;
                CruiseSceneItem data = menu.DataContext as CruiseSceneItem;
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
        /// Reacts only when the click's original source is a Border bound to a CruiseSceneItem;
        /// clicks on other elements do nothing. The dialog here is seeded with the default
        /// viewModel.StayTime rather than the entry's current value.
        /// </summary>
        private void cruiseSceneList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Border b = e.OriginalSource as Border;
                if (b != null)
                {
                    CruiseSceneItem data = b.DataContext as CruiseSceneItem;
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
    }
}
