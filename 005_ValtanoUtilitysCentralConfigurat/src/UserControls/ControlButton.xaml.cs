/*
 * Swaps the image of a button between two paths. The IsSelected dependency property's change
 * callback sets the private view model's ImagePath, and the image element is bound to that view
 * model as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls
{
    /// <summary>
    /// Arrow button of a palette section: IsSelected switches its image between the normal and the
    /// pressed arrow.
    /// </summary>
    public partial class ControlButton : UserControl
    {
        /// <summary>
        /// The default is false and the callback runs only when the value changes, so a button that
        /// is never selected keeps the view model's starting ImagePath.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(ControlButton),
                new FrameworkPropertyMetadata(false, OnSelectedChanged));

        private ControlButtonViewModel viewModel = new ControlButtonViewModel();

        public ControlButton()
        {
            InitializeComponent();
            // Only the image gets the view model as its DataContext, so the control's own
            // DataContext still comes from its parent for bindings such as IsSelected.
            image.DataContext = viewModel;
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        private static void OnSelectedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ControlButton button = (ControlButton)obj;
            button.viewModel.ImagePath = button.IsSelected ? ControlButtonViewModel.ImagePathDown : ControlButtonViewModel.ImagePathNormal;
        }
    }
}
