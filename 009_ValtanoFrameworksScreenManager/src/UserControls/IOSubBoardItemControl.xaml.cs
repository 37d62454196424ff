/*
 * Shows one I/O sub-board slot and opens a per-port dialog when one of its items is
 * double-clicked. The control owns a SubBoardViewModel as its DataContext. Callers push board
 * state in through the Set methods, which forward to the view model, and the double-click handlers
 * read that state back to choose a dialog. SetStartPortID should be called before any
 * double-click, because every port ID passed on is an offset from StartPortID, which starts at -1.
 * Under the AthenaIIApp application type, the mask elements are shown or hidden according to the
 * mother board type.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ApolloScreenManager.Views.Dialogs;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// IOSubBoardItemControl.xaml 的互動邏輯
    /// </summary>
    public partial class IOSubBoardItemControl : UserControl
    {
        /// <summary>
        /// Created by the field initializer, so it exists before InitializeComponent runs. The Set
        /// methods and the click handlers all read and write this one instance.
        /// </summary>
        private SubBoardViewModel viewModel = new SubBoardViewModel();

        public IOSubBoardItemControl()
        {
            InitializeComponent();

            // From here on, bindings in the control resolve against the view model, so change
            // notifications raised by ChangeType and the other view-model methods update the
            // display.
            this.DataContext = viewModel;

            // Under AthenaIIApp the control starts with only the first mask shown. SetMotherType
            // later keeps that state for MiniMother and hides every mask for any other board type.
            // Other application types leave the masks as declared.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
            {
                mask.Visibility = Visibility.Visible;
                mask1.Visibility = Visibility.Collapsed;
                mask2.Visibility = Visibility.Collapsed;
                mask4.Visibility = Visibility.Collapsed;
                mask5.Visibility = Visibility.Collapsed;
            }
        }

        public void SetMapID(int id, int mappedID)
        {
            viewModel.ChangeMapID(id, mappedID);
        }

        public void SetSubType(AthenaII_SubType type)
        {
            viewModel.ChangeType(type);
        }

        public void SetMotherType(AthenaII_MotherType motherType)
        {
            // BoardType is written before the mask check. DoubleClickedEvent also reads it later
            // to decide which dialog to open.
            viewModel.BoardType = motherType;

            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
            {
                if (viewModel.BoardType == AthenaII_MotherType.MiniMother)
                {
                    mask.Visibility = Visibility.Visible;
                    mask1.Visibility = Visibility.Collapsed;
                    mask2.Visibility = Visibility.Collapsed;
                    mask4.Visibility = Visibility.Collapsed;
                    mask5.Visibility = Visibility.Collapsed;
                }
                else
                {
                    mask.Visibility = Visibility.Collapsed;
                    mask1.Visibility = Visibility.Collapsed;
                    mask2.Visibility = Visibility.Collapsed;
                    mask4.Visibility = Visibility.Collapsed;
                    mask5.Visibility = Visibility.Collapsed;
                }
            }
        }

        public void SetStartPortID(int portID)
        {
            viewModel.StartPortID = portID;
        }

        public void SetValid(int id, bool valid)
        {
            viewModel.ChangeValid(id, valid);
        }

        /// <summary>
        /// Acts only on a double click, and setting Handled stops the event from routing on to
        /// parent elements. Item 1 reports StartPortID itself.
        /// </summary>
        private void item1_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                DoubleClickedEvent(viewModel.StartPortID);
            }
        }

        /// <summary>
        /// Item 2 reports the next port, for example StartPortID 8 gives port 9.
        /// </summary>
        private void item2_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                DoubleClickedEvent(viewModel.StartPortID + 1);
            }
        }

        /// <summary>
        /// Item 4 reports StartPortID + 2. Across the four items this gives the consecutive IDs
        /// StartPortID through StartPortID + 3.
        /// </summary>
        private void item4_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                DoubleClickedEvent(viewModel.StartPortID + 2);
            }
        }

        /// <summary>
        /// Item 5 reports StartPortID + 3, the last of the four consecutive IDs.
        /// </summary>
        private void item5_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                DoubleClickedEvent(viewModel.StartPortID + 3);
            }
        }

        /// <summary>
        /// Chooses a modal dialog from the application type, board type and sub-type. Any
        /// combination not matched below returns without opening anything.
        /// </summary>
        private void DoubleClickedEvent(int portID)
        {
            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
            {
                if (viewModel.BoardType == AthenaII_MotherType.MiniMother)
                {
                    // Under AthenaIIApp only MiniMother boards open a dialog, and IP, IP_S and
                    // H265 are the sub-types flagged as 4K.
                    bool is4k = false;

                    if (viewModel.SubType == AthenaII_SubType.IP ||
                        viewModel.SubType == AthenaII_SubType.IP_S ||
                        viewModel.SubType == AthenaII_SubType.H265
                        )
                    {
                        is4k = true;
                    }

                    Window resolutionDialog = new ApolloOutputResolution(portID, is4k);
                    resolutionDialog.ShowInTaskbar = false;
                    resolutionDialog.Owner = Application.Current.MainWindow;
                    // ShowDialog blocks until the dialog closes. Owner ties the dialog to the main
                    // window, and ShowInTaskbar false keeps it off the taskbar.
                    resolutionDialog.ShowDialog();
                }
            }
            else
            {
                if (viewModel.BoardType == AthenaII_MotherType.XL)
                {
                    // An XL board with an UnKnown sub-type opens nothing.
                    if (viewModel.SubType != AthenaII_SubType.UnKnown)
                    {
                        if (viewModel.SubType == AthenaII_SubType.KVM)
                        {
                            // For KVM, a start ID divisible by 4 returns early; otherwise the port
                            // ID is shifted down by 2. Example: with StartPortID 6,
                            // double-clicking item 4 gives 8, which becomes 6. C# keeps the sign
                            // of the remainder, so the initial -1 gives -1 and does not return.
                            if ((viewModel.StartPortID % 4) == 0)
                            {
                                return;
                            }
                            portID -= 2;
                        }

                        bool is4k = false;
                        bool isHdbaseT = false;

                        if (viewModel.SubType == AthenaII_SubType.IP ||
                            viewModel.SubType == AthenaII_SubType.IP_S ||
                            viewModel.SubType == AthenaII_SubType.H265
                            )
                        {
                            is4k = true;
                        }

                        // CVBS_4X2 is the only sub-type that sets the second flag passed to the
                        // setup dialog.
                        if (viewModel.SubType == AthenaII_SubType.CVBS_4X2)
                        {
                            isHdbaseT = true;
                        }

                        Window testDialog = new AthenaPage_InputPortSetupDialog(portID, is4k, isHdbaseT);
                        testDialog.ShowInTaskbar = false;
                        testDialog.Owner = Application.Current.MainWindow;
                        testDialog.ShowDialog();
                    }
                }
                else if (viewModel.BoardType == AthenaII_MotherType.MiniMother)
                {
                    // Applies the same KVM adjustment as for XL boards, before the sub-type checks
                    // below.
                    if (viewModel.SubType == AthenaII_SubType.KVM)
                    {
                        if ((viewModel.StartPortID % 4) == 0)
                        {
                            return;
                        }

                        portID -= 2;
                    }

                    // The IP, IP_S and H265 group passes true as the dialog's last argument. Any
                    // other known sub-type passes false, and UnKnown opens nothing.
                    if (viewModel.SubType == AthenaII_SubType.IP ||
                        viewModel.SubType == AthenaII_SubType.IP_S ||
                        viewModel.SubType == AthenaII_SubType.H265
                        )
                    {
                        Window testDialog = new ScreenPage_OutputTestDialog((int)AthenaII_MotherType.MiniMother, portID, true);
                        testDialog.ShowInTaskbar = false;
                        testDialog.Owner = Application.Current.MainWindow;
                        testDialog.ShowDialog();
                    }
                    else if (viewModel.SubType != AthenaII_SubType.UnKnown)
                    {
                        Window testDialog = new ScreenPage_OutputTestDialog((int)AthenaII_MotherType.MiniMother, portID, false);
                        testDialog.ShowInTaskbar = false;
                        testDialog.Owner = Application.Current.MainWindow;
                        testDialog.ShowDialog();
                    }
                }
            }
        }
    }
}
