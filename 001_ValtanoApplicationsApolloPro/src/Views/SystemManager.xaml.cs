/*
 * System-management view with a security list and a tool list, where picking an entry opens the
 * matching modal dialog over the application's main window. It initializes SystemManagerViewModel
 * and makes it the data context, so both lists come from that model. Each selection handler clears
 * the selection at once so the same entry can be picked again, then switches on the item's numeric
 * ID. An exception raised while creating or showing a dialog is logged, and the view stays open.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using Valtano.Applications.ApolloPro.Views.Dialogs;
using Valtano.Applications.ApolloPro.Models;
using Valtano.Applications.ApolloPro.ViewModels;
using EvdeVex.Common.LoggerManager;
using System.Reflection;

namespace Valtano.Applications.ApolloPro.Views
{
    /// <summary>
    /// SystemManager.xaml 的交互逻辑
    /// </summary>
    public partial class SystemManager : UserControl
    {
        /// <summary>
        /// Logger keyed by this class's type, found through reflection inside the static field
        /// initializer.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        //系统管理视图模型
        private SystemManagerViewModel viewModel = SystemManagerViewModel.GetInstance();

        /// <summary>
        /// 构造函数
        /// </summary>
        public SystemManager()
        {
            InitializeComponent();
            // Init runs before the model becomes the DataContext, so the bindings first read an
            // initialized model.
            viewModel.Init();

            this.DataContext = viewModel;
        }
        /// <summary>
        /// 列表被选择时响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void safaList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            // Setting SelectedIndex to -1 raises SelectionChanged again with nothing in
            // AddedItems, which the Count check below ignores; without this reset, clicking the
            // same entry twice would not fire the handler.
            if (listView != null && listView.SelectedIndex != -1)
                listView.SelectedIndex = -1;

            if (e.AddedItems.Count > 0)
            {
                // Only the first added item is used, and items of any other type are skipped.
                SafeManageItemInfo safeManageItemInfo = e.AddedItems[0] as SafeManageItemInfo;
                if (safeManageItemInfo != null)
                {
                    try
                    {
                        // IDs with no case, such as 2, open nothing, and ID 8 is matched but also
                        // opens nothing.
                        switch (safeManageItemInfo.ID)
                        {
                            case 1:
                                //修改密码
                                ModifyPasswordDialog modifyPasswordDialog = new ModifyPasswordDialog();
                                // ShowInTaskbar false and the main window as Owner keep the dialog
                                // off the taskbar and above its owner; ShowDialog blocks this
                                // handler until the dialog closes.
                                modifyPasswordDialog.ShowInTaskbar = false;
                                modifyPasswordDialog.Owner = Application.Current.MainWindow;
                                modifyPasswordDialog.ShowDialog();
                                break;
                            case 3:
                                //用户管理
                                ManageUserDialog manageUserDialog = new ManageUserDialog();
                                manageUserDialog.ShowInTaskbar = false;
                                manageUserDialog.Owner = Application.Current.MainWindow;
                                manageUserDialog.ShowDialog();
                                break;
                            case 4:
                                //中心文件上传
                                CentralDocUploadDialog centralDocUploadDialog = new CentralDocUploadDialog();
                                centralDocUploadDialog.ShowInTaskbar = false;
                                centralDocUploadDialog.Owner = Application.Current.MainWindow;
                                centralDocUploadDialog.ShowDialog();
                                break;
                            case 5:
                                //中心文件更新
                                CentralDocUpdateDialog centralDocUpdateDialog = new CentralDocUpdateDialog();
                                centralDocUpdateDialog.ShowInTaskbar = false;
                                centralDocUpdateDialog.Owner = Application.Current.MainWindow;
                                centralDocUpdateDialog.ShowDialog();
                                break;
                            case 6:
                                //摄像机信息汇入
                                CameraInfoImportDialog cameraInfoImportDialog = new CameraInfoImportDialog();
                                cameraInfoImportDialog.ShowInTaskbar = false;
                                cameraInfoImportDialog.Owner = Application.Current.MainWindow;
                                cameraInfoImportDialog.ShowDialog();
                                break;
                            case 7:
                                //设备信息查看
                                DeviceInfoDialog deviceInfoDialog = new DeviceInfoDialog();
                                deviceInfoDialog.ShowInTaskbar = false;
                                deviceInfoDialog.Owner = Application.Current.MainWindow;
                                deviceInfoDialog.ShowDialog();
                                break;
                            case 8:
                                break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Logs the message together with the exception; the selection has already
                        // been cleared, so the entry can be tried again.
                        logger.Error(exc.Message, exc);
                    }
                }
            }
        }
        /// <summary>
        /// 工具列表选择发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same clear-then-dispatch pattern as the security list, for the tool entries.
            ListView listView = sender as ListView;
            if (listView != null && listView.SelectedIndex != -1)
                listView.SelectedIndex = -1;

            if (e.AddedItems.Count > 0)
            {
                ToolManageItemInfo toolManageItemInfo = e.AddedItems[0] as ToolManageItemInfo;
                if (toolManageItemInfo != null)
                {
                    try
                    {
                        // Only ID 1 opens a dialog; ID 2 and any unlisted ID do nothing.
                        switch (toolManageItemInfo.ID)
                        {
                            case 1:
                                //对讲和文件交互
                                ResolutionDocExchangedDialog resolutionDocExchangedDialog = new ResolutionDocExchangedDialog();
                                resolutionDocExchangedDialog.Owner = Application.Current.MainWindow;
                                resolutionDocExchangedDialog.ShowInTaskbar = false;
                                resolutionDocExchangedDialog.ShowDialog();
                                break;
                            case 2:
                                break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Failures are logged the same way as in the security list.
                        logger.Error(exc.Message, exc);
                    }
                }
            }
        }
    }
}
