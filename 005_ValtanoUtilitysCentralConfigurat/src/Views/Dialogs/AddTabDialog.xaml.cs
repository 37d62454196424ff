/*
 * Edits a panel group's name and images. The constructor keeps the PanelListInfo passed in, seeds
 * an AddTabDialogViewModel from it and binds it. OK writes the edited values back into that same
 * object and sets DialogResult to true, so the caller reads the result from the instance it passed
 * in. Cancel and the title-bar close set DialogResult to false and leave the object untouched.
 */
using System;
using System.Reflection;
using Valtano.Frameworks.Theme.Controls;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    /// <summary>
    /// AddTabDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AddTabDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private AddTabDialogViewModel viewModel = new AddTabDialogViewModel();           //视图模型
        /// <summary>
        /// This is the caller's own object, so the edits saved on OK are visible through the
        /// caller's reference.
        /// </summary>
        public PanelListInfo PanelInfo;

        public AddTabDialog(PanelListInfo info)
        {
            PanelInfo = info;
            InitializeComponent();

            viewModel.Init(info);
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            //释放鼠标捕捉
            this.ReleaseMouseCapture();
            // Saving goes ahead only when none of the three image boxes has a binding validation
            // error. Otherwise the click does nothing and the dialog stays open.
            if (!Validation.GetHasError(normalBox) && !Validation.GetHasError(overBox) && !Validation.GetHasError(selectedBox))
            {
                // The header flag follows the name. For example, a name cleared to "" saves
                // IsShowHeader as false, while any text saves it as true.
                if (String.IsNullOrEmpty(viewModel.Name))
                {
                    viewModel.IsShowHeader = false;
                }
                else
                {
                    viewModel.IsShowHeader = true;
                }
                //保存数据
                PanelInfo.Name = viewModel.Name;
                PanelInfo.NormalImagePath = viewModel.NormalImagePath;
                PanelInfo.OverImagePath = viewModel.OverImagePath;
                PanelInfo.SelectedImagePath = viewModel.SelectedImagePath;
                // The view model's ContentPath maps to ContentBackPath on the model.
                PanelInfo.ContentBackPath = viewModel.ContentPath;
                PanelInfo.IsShowHeader = viewModel.IsShowHeader;

                DialogResult = true;

                base.CloseButtonEvent();
                this.Close();
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            DialogResult = false;

            base.CloseButtonEvent();
            this.Close();
        }


    }
}
