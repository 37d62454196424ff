/*
 * Builds one TabItemViewControl per panel in CentralConfigData.PannelListInfoList and adds that
 * panel's widgets to its tab. Only the first Loaded event builds the tabs; later Loaded events are
 * ignored. The constructor subscribes to CentralConfigData's panel-complete notification, and once
 * the page has loaded, each notification rebuilds all tabs from scratch on the application
 * dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.LoggerManager;
using Valtano.Utilitys.CentralConfigurationTool.Controls;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using Valtano.Utilitys.CentralConfigurationTool.UserControls;

namespace Valtano.Utilitys.CentralConfigurationTool.Views
{
    /// <summary>
    /// CentralViewPage.xaml 的交互逻辑
    /// </summary>
    public partial class CentralViewPage : Page
    {
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public CentralViewPage()
        {
            InitializeComponent();
            // Subscribed in the constructor, before the page loads, but the handler ignores
            // notifications until Page_Loaded has set IsInitPage.
            CentralConfigData.OnNotifyUIPanelComplete += new CentralConfigData.NotifyUIPanelComplete(CentralConfigData_OnNotifyUIPanelComplete);
            
        }
        private bool IsInitPage = false;
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.IsInitPage)
            {
                IsInitPage = true;
              
                InitCentralConfigPage();
                
            }
        }

        private void InitCentralConfigPage() 
        {
            // Clearing first means a repeated call replaces the tabs instead of appending a second
            // copy of every panel.
            this.MainPanel.Items.Clear();
            foreach (PanelListInfo info in CentralConfigData.PannelListInfoList)
            {
                AddTabItem(info);
            }               
        }

        private void AddTabItem(PanelListInfo info) 
        {
            try
            {
                string strName = info.Name;
                TabItemViewControl itemView = new TabItemViewControl(info);

                if (info.ItemList != null)
                {
                    foreach (CentralWidgetInfo widgetInfo in info.ItemList)
                    {
                        itemView.AddWidgetItem(widgetInfo);
                    }
                }
                this.MainPanel.Items.Add(itemView);
            }
            catch (Exception ex)
            {
                // An exception for one panel is logged and that panel is skipped, so the remaining
                // panels still get their tabs.
                logger.Error(ex.Message, ex);
            }
        }

        private void CentralConfigData_OnNotifyUIPanelComplete()
        {    
           if (this.IsInitPage)
           {
               // BeginInvoke queues the rebuild on the UI thread, since MainPanel can only be
               // changed there and the thread that raises the notification is not controlled by
               // this page.
               Application.Current.Dispatcher.BeginInvoke(new Action(() =>
               {
                   this.InitCentralConfigPage();
               }));
           }
        }


        private void Button_ButtonClickEvent(int panelID, int itemID, int value)
        {
        }



    }
}
