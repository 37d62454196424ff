/*
 * Hosts a dialog that picks one of four ports for a given slot and sends the choice through its
 * view model, which is built with the slot ID and handed this dialog. Radio-button clicks write
 * the chosen port into the view model, and SelectedPort goes the other way by checking the
 * matching button. The wall preview is scaled to fit a fixed 390 by 360 area only after the Loaded
 * event has set IsInit. Every close path clears the view model before the window goes away.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.ScreenManager.UserControls;
using System.Windows.Controls.Primitives;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    public partial class AthenaPage_IOBoardSetMode : Valtano.Frameworks.Theme.Controls.BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        AthenaPage_IOBoardSetModeDialogViewModel viewModel = new AthenaPage_IOBoardSetModeDialogViewModel();
        /// <summary>
        /// Set by the Loaded handler; until then UpdateScreenWallSize does nothing, because the
        /// preview element has not been laid out yet.
        /// </summary>
        bool IsInit = false;

        #region Initialization Function

        public AthenaPage_IOBoardSetMode(int slotID)
        {
            // SlotID must be set before Init runs so that Init works on the right slot.
            viewModel.SlotID = slotID;
            viewModel.Init(this);
            InitializeComponent();
            this.DataContext = viewModel;
        }

        #endregion

        #region Event Function

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only sends the request; the dialog stays open, and closing it is left to
            // CloseDialog.
            viewModel.SetCascadeInfoRequest();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Clear runs here and again in OnClosed, so it runs twice on this path and must
            // tolerate repeated calls.
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        public void CloseDialog()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.Clear();
            base.OnClosed(e);
        }

        private void BaseDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (!IsInit)
            {
                this.IsInit = true;
            }
            UpdateScreenWallSize();
        }

        public void UpdateScreenWallSize()
        {
            if (this.IsInit)
            {
                // Wall size in pixels is the number of screens times the pixels per screen, e.g. 4
                // × 1920 = 7680 wide and 2 × 1080 = 2160 high.
                double screenWallWidth = viewModel.HorizontalNumber * viewModel.HorizontalPixel;
                double screenWallHeight = viewModel.VerticalNumber * viewModel.VerticalPixel;

                double screenGridWidth = 390;
                double screenGridHeight = 360;

                // Chooses the side that limits the fit. For 7680 × 2160, 7680/390 ≈ 19.7 is
                // greater than 2160/360 = 6, so width is the limit: proportion = 2160/7680 =
                // 0.28125, giving a preview of 390 × about 109.7.
                if ((screenWallWidth / screenGridWidth) > (screenWallHeight / screenGridHeight))
                {
                    double proportion = screenWallHeight / screenWallWidth;
                    
                    this.screenWall.Width = screenGridWidth;
                    this.screenWall.Height = screenGridWidth * proportion;
                }
                else
                {
                    // Height-limited case: height fills 360 and width is scaled by width/height,
                    // so the aspect ratio is kept.
                    double proportion = screenWallWidth / screenWallHeight;
                    this.screenWall.Height = screenGridHeight;
                    this.screenWall.Width = screenGridHeight * proportion;
                }
            }
        }

        private void RadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton border = sender as RadioButton;
            if (border != null)
            {
                // Tags "1" to "4" map to PortIDs 0 to 3; any other tag leaves PortID unchanged.
                string flag = (string)border.Tag;

                switch (flag)
                {
                    case "1":
                        viewModel.PortID = 0;
                        break;
                    case "2":
                        viewModel.PortID = 1;
                        break;
                    case "3":
                        viewModel.PortID = 2;
                        break;
                    case "4":
                        viewModel.PortID = 3;
                        break;
                }
            }
        }

        public void SelectedPort(int port)
        {
            // Reverse of RadioBtn_Checked: checking a button raises its Checked handler, which
            // writes the same PortID back. Values outside 0 to 3 change nothing.
            switch (port)
            {
                case 0:
                    this.port0.IsChecked = true;
                    break;
                case 1:
                    this.port1.IsChecked = true;
                    break;
                case 2:
                    this.port2.IsChecked = true;
                    break;
                case 3:
                    this.port3.IsChecked = true;
                    break;
            }
        }

        public void ShowMessageDialog(string message)
        {
            Valtano.Frameworks.Theme.Controls.BaseMessageBox.Show(new Valtano.Frameworks.Theme.Controls.BaseMessageConfig()
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = Valtano.Frameworks.Theme.Controls.MessageIconType.Error,
                MessageType = Valtano.Frameworks.Theme.Controls.MessageType.OK
            });
        }
        #endregion

    }
}
