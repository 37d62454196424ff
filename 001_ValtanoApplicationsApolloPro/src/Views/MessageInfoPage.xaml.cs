/*
 * Shows one MessageInfo: the constructor hands it to a fresh view model's Init and then binds that
 * view model as DataContext, so the page's bindings read the initialized data.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.Models;
using Valtano.Applications.ApolloPro.ViewModels;

namespace Valtano.Applications.ApolloPro.Views
{
    /// <summary>
    /// Interaction logic for MessageInfoPage.xaml
    /// </summary>
    public partial class MessageInfoPage : UserControl
    {
       private MessageInfoPageViewModel viewModel = new MessageInfoPageViewModel();

       public MessageInfoPage(MessageInfo info)
        {
            InitializeComponent();

            viewModel.Init(info);
            this.DataContext = viewModel;
        }
    }
}
