/*
 * Drives the widget palette page, which lists CentralWidgetTypeItem entries that the user can drag
 * out as copy operations while an adorner follows the drag. The view model is initialized in the
 * constructor, and its template list is filled when the page loads. mAdornerLayer connects the
 * mouse-move handler that starts a drag with the QueryContinueDrag handler that refreshes the
 * adorner during it.
 */
namespace Valtano.Utilitys.CentralConfigurationTool.Views
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using EvdeVex.Common.LoggerManager;
    using EvdeVex.Common.Utilitys;
    using Valtano.Frameworks.CentralConfigurationManager.Models;

    /// <summary>
    /// CentralSetupPage.xaml 的交互逻辑
    /// </summary>
    public partial class CentralSetupPage : Page
    {
        #region Fields

        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private AdornerLayer mAdornerLayer;

        private CentralSetupViewModel viewModel = new CentralSetupViewModel();

        #endregion

        #region Constructors

        public CentralSetupPage()
        {
            this.InitializeComponent();
            this.viewModel.Init();
            this.DataContext = this.viewModel;
        }
        #endregion

        #region EventHandlers

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.viewModel.InitTempleteList(false);
        }
        #endregion

        private void StackPanel_LayoutUpdated(object sender, EventArgs e)
        {
            // The panel height is updated only after layout has produced a non-zero height; for
            // example, an ActualHeight of 600 gives 485.
            if (this.controlPanel.ActualHeight != 0)
            {
                this.viewModel.PanelHeight = this.controlPanel.ActualHeight - 115;
            }
        }

        private void ControlButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var btn = sender as UserControls.ControlButton;
            if (btn != null)
            {
                // Clicking toggles the button; selecting any button other than baseBtn deselects
                // baseBtn, while deselecting a button never reselects baseBtn.
                btn.IsSelected = !btn.IsSelected;
                if (btn.IsSelected && !btn.Equals(this.baseBtn))
                {
                    this.baseBtn.IsSelected = false;
                }
            }
        }

        private void baseList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // A drag starts only while the left mouse button is held during the move.
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }

                Point p = e.GetPosition(this.baseList);
                HitTestResult result = VisualTreeHelper.HitTest(this.baseList, p);

                if (result == null)
                {
                    return;
                }

                // The hit visual is usually a child element inside the row, so the code walks up
                // to the ListViewItem that contains it.
                ListViewItem item = VisualHelper.FindVisualParent<ListViewItem>((DependencyObject)result.VisualHit);

                // A non-null mAdornerLayer means a drag is already in progress, so no second drag
                // is started.
                if (item == null || mAdornerLayer != null)
                {
                    return;
                }

                item.IsSelected = true;

                CentralWidgetTypeItem baseItem = item.DataContext as CentralWidgetTypeItem;

                if (mAdornerLayer != null)
                {
                    return;
                }

                DragDropAdorner mAdorner = new DragDropAdorner(item);
                // The adorner is placed on the adorner layer of body so it can be drawn across the
                // page and not only inside the list.
                mAdornerLayer = AdornerLayer.GetAdornerLayer(this.body);
                mAdornerLayer.Add(mAdorner);

                DataObject data = new DataObject(baseItem);

                // DoDragDrop blocks until the drop completes or is cancelled, and only then are
                // the adorner removed and the field reset for the next drag.
                System.Windows.DragDrop.DoDragDrop(this.baseList, data, DragDropEffects.Copy);

                mAdornerLayer.Remove(mAdorner);
                mAdornerLayer = null;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void baseList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            try
            {
                // Redrawing the adorner layer on each query keeps the adorner following the
                // pointer during the drag.
                mAdornerLayer.Update();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
    }
}
