/*
 * Shows the central configuration as tabs, one TabItemViewControl per panel in
 * CentralConfigData.PannelListInfoList, each filled with that panel's widgets. The tabs are built
 * on the first Loaded event and rebuilt each time CentralConfigData signals that panel data is
 * complete, but only once that first build has happened.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using System;
using Valtano.Frameworks.CentralConfigurationManager.Controls;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using Valtano.Frameworks.CentralConfigurationManager.UserControls;

namespace Valtano.Frameworks.CentralConfigurationManager.Views
{
    /// <summary>
    /// CentralViewPage.xaml 的交互逻辑
    /// </summary>
    [Export(typeof(CentralViewPage))]
    public partial class CentralViewPage : Page
    {
        #region Fields

        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private bool IsInitPage = false;

        #endregion

        #region Ctor

        public CentralViewPage()
        {
            // Configuration data is initialised before the page's XAML loads and before the
            // completion handler is attached.
            CentralConfigData.Init();

            InitializeComponent();

            CentralConfigData.OnNotifyUIPanelComplete += new CentralConfigData.NotifyUIPanelComplete(CentralConfigData_OnNotifyUIPanelComplete);
        }

        #endregion

        #region Method

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the page re-enters the visual tree; the flag limits this
            // path to one build, and later rebuilds come from the notification.
            if (!this.IsInitPage)
            {
                this.IsInitPage = true;

                this.InitCentralConfigPage();
            }
        }

        private void InitCentralConfigPage()
        {
            // Clears existing tabs so a rebuild does not duplicate them.
            this.MainPanel.Items.Clear();

            foreach (Models.PanelListInfo item in CentralConfigData.PannelListInfoList)
            {
                AddTabItem(item);
            }
        }

        private void AddTabItem(Models.PanelListInfo info)
        {
            // A failure in one panel is logged and only that tab is dropped; other panels still
            // load. A null ItemList gives a tab with no widgets.
            try
            {
                string name = info.Name;

                TabItemViewControl tabItem = new TabItemViewControl(info);

                if (info.ItemList != null)
                {
                    foreach (var item in info.ItemList)
                    {
                        tabItem.AddWidgetItem(item);
                    }
                }
                this.MainPanel.Items.Add(tabItem);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void CentralConfigData_OnNotifyUIPanelComplete()
        {
            if (this.IsInitPage)
            {
                // BeginInvoke queues the rebuild on the UI dispatcher, so tab controls are changed
                // on the UI thread whatever thread raised the event.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.InitCentralConfigPage();
                }));
            }
        }

        private void Button_ButtonClickEvent(int panelID, int itemID, int value)
        {
        }

        #endregion
    }
}
