/*
 * Echo sub-board slot with two port items and a board area, each of which opens a setup dialog on
 * double-click. Setters forward to an EchoSubBoardViewModel, which is also the DataContext. The
 * port items react only on a Primary mother board with a known sub-type: item 1 configures port
 * StartPortID and item 2 configures StartPortID + 1. The sub-type decides whether the dialog asks
 * for network or USB settings. The board area opens output-port IP setup for StartPortID, using a
 * title taken from application resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;


namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// EchoSubBoardItemControl2.xaml 的交互逻辑
    /// </summary>
    public partial class EchoSubBoardItemControl2 : UserControl
    {
        /// <summary>
        /// The handlers read BoardType, SubType and StartPortID from this object at click time, so
        /// the setters must run before a double-click for the dialogs to get current values.
        /// </summary>
        EchoSubBoardViewModel viewModel = new EchoSubBoardViewModel();

        public EchoSubBoardItemControl2()
        {
            InitializeComponent();

            this.DataContext = this.viewModel;
        }

        public void SetMapID(int id, int mappedID) 
        {
            this.viewModel.ChangeMapID(id, mappedID);
        }

        public void SetMotherType(AthenaII_MotherType motherType) 
        {
            this.viewModel.BoardType = motherType;
        }

        public void SetStartPortID(int portID) 
        {
            this.viewModel.StartPortID = portID;
        }

        public void SetValid(int id, bool valid) 
        {
            this.viewModel.ChangeValid(id, valid);
        }

        /// <summary>
        /// Double-click on the first port item. Every double-click is marked handled, whatever the
        /// board type, so parent elements do not process it as well.
        /// </summary>
        private void item1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(e.ClickCount == 2)
            {
                e.Handled = true;

                if(this.viewModel.BoardType == AthenaII_MotherType.Primary)
                {
                    e.Handled = true;

                    // An UnKnown sub-type opens no dialog.
                    if(this.viewModel.SubType != AthenaII_SubType.UnKnown)
                    {
                        bool NeedNetConfig = false;
                        bool NeedUSBConfig = false;
                        // The three IR output sub-types ask the dialog for network settings,
                        // USB_Receiver asks for USB settings, and any other known sub-type asks
                        // for neither.
                        if(this.viewModel.SubType == AthenaII_SubType.Infrared_output || 
                            this.viewModel.SubType == AthenaII_SubType.IR_output_X2 ||
                            this.viewModel.SubType == AthenaII_SubType.IR_output_X4)
                        {
                            NeedNetConfig = true;
                        }
                        if(this.viewModel.SubType == AthenaII_SubType.USB_Receiver)
                        {
                            NeedUSBConfig = true;
                        }

                        // Item 1 configures the slot's first port, StartPortID itself; for
                        // StartPortID 8, the dialog gets 8.
                        AthenaPage_InputPortSetupDialog dialog = new AthenaPage_InputPortSetupDialog(this.viewModel.StartPortID, NeedNetConfig, NeedUSBConfig);
                        dialog.ShowInTaskbar = false;
                        dialog.Owner = Application.Current.MainWindow;
                        dialog.ShowDialog();
                    }
                }
                else if(this.viewModel.BoardType == AthenaII_MotherType.Second)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same rules as item1_MouseLeftButtonDown, but for the slot's second port.
        /// </summary>
        private void item2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;

                if (this.viewModel.BoardType == AthenaII_MotherType.Primary)
                {
                    e.Handled = true;

                    if(this.viewModel.SubType != AthenaII_SubType.UnKnown)
                    {
                        bool NeedNetConfig = false;
                        bool NeedUSBConfig = false;
                        if (this.viewModel.SubType == AthenaII_SubType.Infrared_output ||
                            this.viewModel.SubType == AthenaII_SubType.IR_output_X2 ||
                            this.viewModel.SubType == AthenaII_SubType.IR_output_X4)
                        {
                            NeedNetConfig = true;
                        }
                        if (this.viewModel.SubType == AthenaII_SubType.USB_Receiver)
                        {
                            NeedUSBConfig = true;
                        }

                        // Item 2 is the next port number: StartPortID 8 gives 9.
                        AthenaPage_InputPortSetupDialog dialog = new AthenaPage_InputPortSetupDialog(this.viewModel.StartPortID + 1, NeedNetConfig, NeedUSBConfig);
                        dialog.Owner = Application.Current.MainWindow;
                        dialog.ShowInTaskbar = false;
                        dialog.ShowDialog();
                    }
                }
                else if (this.viewModel.BoardType == AthenaII_MotherType.Second)
                {
                    e.Handled = true;
                }
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(e.ClickCount == 2)
            {
                e.Handled = true;

                // The title comes from the ScreenManager_Dialog_EchoNetConfig application
                // resource, and FindResource throws when that key is absent. Unlike the port
                // items, this dialog opens for any board type and sub-type.
                AthenaPage_OutputPortIPSetupDialog dialog = new AthenaPage_OutputPortIPSetupDialog(this.viewModel.StartPortID, Application.Current.FindResource("ScreenManager_Dialog_EchoNetConfig").ToString());
                dialog.ShowInTaskbar = false;
                dialog.Owner = Application.Current.MainWindow;
                dialog.ShowDialog();
            }
        }
    }
}
