/*
 * Builds and maintains the device topology graph that a WPF view binds to, and routes clicks and
 * context-menu actions on its nodes to tab pages and modal dialogs. Each full refresh reads
 * AthenaIIData.TopologyList and lays the items out in columns: a parent sits at one X and its
 * children 200 units to the right, with rows 130 apart. Node positions are kept in dictionaries
 * keyed by URI and by column X, so nodes reached from several parents are placed once and later
 * nodes avoid occupied slots. Static events on ScreenManagerViewModel and AthenaIIService trigger
 * redraws, enable-state updates and the Init/Clear subscription cycle. Screen edits go out through
 * AthenaIIService.SetScreenInfo, and its completion event starts a redraw.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using Valtano.Frameworks.ScreenManager.Models.Topology;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.ScreenManager.Views;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.ViewModels
{
    /// <summary>
    /// View model for the topology panel. It has no state of its own beyond the bound graph and
    /// sizes; device and screen data live in the static AthenaIIData and are read fresh on every
    /// redraw.
    /// </summary>
    public class DeviceTopologyViewModel : BindableBase
    {
        /// <summary>
        /// One logger shared by all instances. It records exceptions caught while drawing, so a
        /// failed layout never reaches the caller.
        /// </summary>
        static private ValtanoLogger logger = new ValtanoLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Starts as an empty Graph so that GraphList, and the node loop in
        /// UpdateTopoScreenEnabled, never see null before the first draw.
        /// </summary>
        private Graph graphList = new Graph();

        /// <summary>
        /// Backing values for the bound canvas size. DrawGraph sets them through the properties
        /// from the largest node coordinates plus a fixed margin.
        /// </summary>
        private double graphWidth;
        private double graphHeight;
        private double panelWidth;
        private double panelHeight;

        private bool isNodeChanged;


        /// <summary>
        /// Commands are created before Init runs, because Init executes RefreshTopologyCommand
        /// straight away and would fail on a null command.
        /// </summary>
        public DeviceTopologyViewModel()
        {
            RefreshTopologyCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnRefreshTopo, CanExecuteRefreshTopoCommand);
            OpenDeivceCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnOpenDevice, CanExecuteOpenDeviceCommand);

            DeviceMenu_AddScreenCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnDeviceMenu_AddScreenCommand, CanExecuteDeviceMenu_AddScreenCommand);
            ScreenMenu_ModifyParamCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnScreenMenu_ModifyParamCommand, CanExecuteScreenMenu_ModifyParamCommand);
            ScreenMenu_ChannelMappingCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnScreenMenu_ChannelMappingCommand, CanExecuteScreenMenu_ChannelMappingCommand);
            ScreenMenu_EchoMappingCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnScreenMenu_EchoMappingCommand, CanExecuteScreenMenu_EchoMappingCommand);
            ScreenMenu_OSDCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnScreenMenu_OSDCommand, CanExecuteScreenMenu_OSDCommand);
            ScreenMenu_BaseMapCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnScreenMenu_BaseMapCommand, CanExecuteScreenMenu_BaseMapCommand);
            ScreenMenu_OutputTestCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnScreenMenu_OutputTestCommand, CanExecuteScreenMenu_OutputTestCommand);
            ScreenMenu_DeleteScreenCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(OnScreenMenu_DeleteScreenCommand, CanExecuteScreenMenu_DeleteScreenCommand);

            // Only this subscription is made in the constructor and left alone by Clear, so a
            // later InitViewModelEvent can re-attach the handlers that Clear removed.
            ScreenManagerViewModel.InitViewModelEvent += new ScreenManagerViewModel.InitViewModel(this.ScreenManagerViewModel_InitViewModelEvent);

            // Subscribes to the service events and draws the first graph, so a new instance is
            // usable at once.
            Init();
        }
        /// <summary>
        /// Attaches the refresh, clear, screen-change and language handlers, then rebuilds the
        /// topology data and redraws. Each call adds every handler again, so each Init should be
        /// followed by a Clear before the next Init.
        /// </summary>
        public void Init()
        {
            AthenaIIService.OnSetScreenInfoComplete += new SetScreenInfoComplete(AthenaIIService_OnSetScreenInfoComplete);
            ScreenManagerViewModel.RefreshTopoEvent += new ScreenManagerViewModel.RefreshTopo(this.ScreenManagerViewModel_RefreshTopoEvent);
            ScreenManagerViewModel.ClearViewModelEvent += new ScreenManagerViewModel.ClearViewModel(this.ScreenManagerViewModel_ClearViewModelEvent);
            //语言
            AthenaIIService.ChangeLanguageEvent += new ChangeLanguageEventHandler(ManualChangeLaguage);
            // Goes through the command so that initial drawing and the user's refresh button share
            // one path: reload the data, then lay it out.
            RefreshTopologyCommand.Execute(null);
        }
        
        /// <summary>
        /// Detaches the four handlers that Init attached. Removal with a new delegate works because
        /// C# delegates with the same target and method compare equal. InitViewModelEvent stays
        /// attached, so the instance can be revived.
        /// </summary>
        public void Clear()
        {
            AthenaIIService.OnSetScreenInfoComplete -= new SetScreenInfoComplete(AthenaIIService_OnSetScreenInfoComplete);
            ScreenManagerViewModel.RefreshTopoEvent -= new ScreenManagerViewModel.RefreshTopo(this.ScreenManagerViewModel_RefreshTopoEvent);
            ScreenManagerViewModel.ClearViewModelEvent -= new ScreenManagerViewModel.ClearViewModel(this.ScreenManagerViewModel_ClearViewModelEvent);
            //语言
            AthenaIIService.ChangeLanguageEvent -= new ChangeLanguageEventHandler(ManualChangeLaguage);
        }

        #region 仪器视图事件处理
        /// <summary>
        /// 刷新设备拓扑图
        /// </summary>
        public ICommand RefreshTopologyCommand { get; private set; }
        /// <summary>
        /// Full refresh: rebuilds the topology data from the device, then relays out every node.
        /// RefreshTopo only redraws from the data already present.
        /// </summary>
        void OnRefreshTopo()
        {
            // Must run before DrawGraph, which reads TopologyList and the screen mappings that
            // this call fills.
            AthenaIIData.InitDeviceTopoData();
            DrawGraph(2);
        }
        bool CanExecuteRefreshTopoCommand()
        {
            return true;
        }

        /// <summary>
        /// 打开工作页面
        /// </summary>
        public ICommand OpenDeivceCommand { get; private set; }
        /// <summary>
        /// Opens or focuses the tab for a clicked node. A parameter that is not a Node is ignored.
        /// Unknown device types, unknown scales, unknown screens and disabled screens throw an
        /// exception with a localized message, which leaves the command's Execute call.
        /// </summary>
        void OnOpenDevice(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                // SERVER and CLIENT nodes fall through without any action. Athena and Screen nodes
                // open pages in whichever tab host matches the current application type. For any
                // other application type nothing happens.
                switch (node.Type)
                {
                    case DeviceType.Athena:
                        {
                            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
                            {
                                // An existing tab keyed by the node URL is only brought to the
                                // front, so repeated double clicks do not stack duplicate pages.
                                bool isExist = ScreenManagerViewModel.GetInstance().CheckTabItemExist(node.URL);
                                if (isExist == true)
                                {
                                    ScreenManagerViewModel.GetInstance().SetSelectTabItemInView(node.URL);
                                }
                                else
                                {
                                    UserControl inst_page = null;
                                    // The page class depends on the device's rack scale. A scale
                                    // not listed here leaves inst_page null and leads to the
                                    // unknown-device exception below.
                                    switch (AthenaIIData.AthenaIIInfo.Scale)
                                    {
                                        case AthenaII_ScaleType.Scale_2U:
                                            inst_page = new AthenaPage_2U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_4U:
                                            inst_page = new AthenaPage_4U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_8U:
                                            inst_page = new AthenaPage_8U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_14U:
                                            inst_page = new AthenaPage_14U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_28U:
                                            inst_page = new AthenaPage_28U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_28eU:
                                            inst_page = new AthenaPage_28eU(AthenaIIData.AthenaIIInfo);
                                            break;
                                    }
                                    if (inst_page != null)
                                    {
                                        // The Athena host overload takes two extra numeric
                                        // arguments. The Apollo host below is called without them.
                                        ScreenManagerViewModel.GetInstance().AddTabItemToView((string)Application.Current.FindResource("ScreenManager_DeviceTopo_DeviceManager"), AthenaIIData.AthenaIIInfo.ID, inst_page, 1, 0);
                                    }
                                    else
                                    {
                                        throw new Exception((string)Application.Current.FindResource("ScreenManager_DeviceTopo_UnknownDevice"));
                                    }
                                }
                            }
                            else if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
                            {
                                bool isExist = ApolloScreenManagerViewModel.GetInstance().CheckTabItemExist(node.URL);
                                if (isExist == true)
                                {
                                    ApolloScreenManagerViewModel.GetInstance().SetSelectTabItemInView(node.URL);
                                }
                                else
                                {
                                    UserControl inst_page = null;
                                    switch (AthenaIIData.AthenaIIInfo.Scale)
                                    {
                                        case AthenaII_ScaleType.Scale_2U:
                                            inst_page = new AthenaPage_2U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_4U:
                                            inst_page = new AthenaPage_4U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_8U:
                                            inst_page = new AthenaPage_8U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_14U:
                                            inst_page = new AthenaPage_14U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_28U:
                                            inst_page = new AthenaPage_28U(AthenaIIData.AthenaIIInfo);
                                            break;
                                        case AthenaII_ScaleType.Scale_28eU:
                                            inst_page = new AthenaPage_28eU(AthenaIIData.AthenaIIInfo);
                                            break;
                                    }
                                    if (inst_page != null)
                                    {
                                        // Same page selection as the Athena branch. Only the tab
                                        // host differs.
                                        ApolloScreenManagerViewModel.GetInstance().AddTabItemToView((string)Application.Current.FindResource("ScreenManager_DeviceTopo_DeviceManager"), AthenaIIData.AthenaIIInfo.ID, inst_page);
                                    }
                                    else
                                    {
                                        throw new Exception((string)Application.Current.FindResource("ScreenManager_DeviceTopo_UnknownDevice"));
                                    }
                                }
                            }
                            break;
                        }
                    // Server and client nodes are shown in the graph but open nothing.
                    case DeviceType.SERVER:
                        {

                            break;
                        }
                    case DeviceType.CLIENT:
                        {

                            break;
                        }
                    // Screens are matched by URI against the screen mapping, not by node.ID. A
                    // linear scan over the values finds the first screen whose URI equals the node
                    // URL.
                    case DeviceType.Screen:
                        ScreenInfo screen = null;
                        foreach (ScreenInfo screen_info in AthenaIIData.ScreenIDScreenInfoMapping.Values)
                        {
                            if (node.URL == screen_info.URI)
                            {
                                screen = screen_info;
                                break;
                            }
                        }
                        // A screen node with no matching ScreenInfo is an error. A matched screen
                        // that is disabled gets a two-line localized error message instead of a
                        // page.
                        if (screen != null)
                        {
                            if (screen.IsEnabled)
                            {
                                if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
                                {
                                    bool isExist = ScreenManagerViewModel.GetInstance().CheckTabItemExist(screen.URI);
                                    if (isExist == true)
                                    {
                                        ScreenManagerViewModel.GetInstance().SetSelectTabItemInView(screen.URI);
                                    }
                                    else
                                    {
                                        UserControl screen_page = new ScreenPage(screen);
                                        // In the Athena host the tab title is the node name, and
                                        // the screen's zero-based ID is passed plus one, so screen
                                        // 0 is passed as 1.
                                        ScreenManagerViewModel.GetInstance().AddTabItemToView(node.Name, screen.URI, screen_page, 2, screen.ID + 1);
                                    }
                                }
                                else if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
                                {
                                    bool isExist = ApolloScreenManagerViewModel.GetInstance().CheckTabItemExist(screen.URI);
                                    if (isExist == true)
                                    {
                                        ApolloScreenManagerViewModel.GetInstance().SetSelectTabItemInView(screen.URI);
                                    }
                                    else
                                    {
                                        UserControl screen_page = new ApolloScreenPage(screen);
                                        // The Apollo host titles the tab with the ScreenInfo name
                                        // rather than the node name.
                                        ApolloScreenManagerViewModel.GetInstance().AddTabItemToView(screen.Name, screen.URI, screen_page);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception((string)Application.Current.FindResource("ScreenManager_DeviceTopo_UnableScreenOpenFailed1") + "\r\n" + (string)Application.Current.FindResource("ScreenManager_DeviceTopo_UnableScreenOpenFailed2"));
                            }
                        }
                        else
                        {
                            throw new Exception((string)Application.Current.FindResource("ScreenManager_DeviceTopo_UnknownScreenInfo"));
                        }

                        break;
                    default:
                        // Any DeviceType without a case here is reported as an unknown device.
                        throw new Exception((string)Application.Current.FindResource("ScreenManager_DeviceTopo_UnknownDevice"));
                }
            }
        }
        bool CanExecuteOpenDeviceCommand(object device)
        {
            return true;
        }
        #endregion

        #region Menu事件处理

        /// <summary>
        /// Device添加屏幕
        /// </summary>
        public ICommand DeviceMenu_AddScreenCommand { get; private set; }
        /// <summary>
        /// Screen修改参数
        /// </summary>
        public ICommand ScreenMenu_ModifyParamCommand { get; private set; }
        /// <summary>
        /// Screen通道映射
        /// </summary>
        public ICommand ScreenMenu_ChannelMappingCommand { get; private set; }
        /// <summary>
        /// ////Screen回显映射
        /// </summary>
        public ICommand ScreenMenu_EchoMappingCommand { get; private set; }
        /// <summary>
        /// ////Screen OSD设置
        /// </summary>
        public ICommand ScreenMenu_OSDCommand { get; private set; }
        /// <summary>
        /// ////Screen基础图设置
        /// </summary>
        public ICommand ScreenMenu_BaseMapCommand { get; private set; }
        /// <summary>
        /// ////Screen输出测试
        /// </summary>
        public ICommand ScreenMenu_OutputTestCommand { get; private set; }
        /// <summary>
        /// ////Screen删除
        /// </summary>
        public ICommand ScreenMenu_DeleteScreenCommand { get; private set; }


        #region DeviceMenu方法
        /// <summary>
        /// Picks the first screen slot from 0 to 3 that is missing from the mapping or disabled,
        /// and opens the add-screen dialog for it. For example, with slots 0 and 1 enabled and slot
        /// 2 disabled, the dialog opens for id 2.
        /// </summary>
        private void OnDeviceMenu_AddScreenCommand(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                int add_screen_id = -1;
                // The upper bound of 4 is fixed here. It does not depend on ScreenCountMaxValue,
                // which DrawGraph uses to enable this menu item.
                for (int index = 0; index < 4; index++)
                {
                    if (!AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(index) || !AthenaIIData.ScreenIDScreenInfoMapping[index].IsEnabled)
                    {
                        add_screen_id = index;
                        break;
                    }
                }
                // With all four slots enabled, the method returns without showing anything or
                // reporting a message.
                if (add_screen_id < 0)
                {
                    return;
                }

                DeviceTopo_AddScreenDialog dialog = new DeviceTopo_AddScreenDialog(DialogType.Type_NewScreen, add_screen_id);
                // The owner is set before ShowDialog so that the modal dialog stays centered over
                // and above the main window.
                dialog.Owner = Application.Current.MainWindow;
                dialog.ShowInTaskbar = false;
                dialog.ShowDialog();

            }
        }
        bool CanExecuteDeviceMenu_AddScreenCommand(object device)
        {
            return true;
        }


        #endregion

        #region ScreenMenu方法
        /// <summary>
        /// Opens the screen dialog in modify mode. Unlike the other screen menu actions, it also
        /// requires the node to be a Screen, so device nodes with a colliding ID are ignored.
        /// </summary>
        private void OnScreenMenu_ModifyParamCommand(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                if (node.Type == DeviceType.Screen)
                {
                    if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(node.ID))
                    {
                        DeviceTopo_AddScreenDialog dialog = new DeviceTopo_AddScreenDialog(DialogType.Type_ModifyScreen, node.ID);
                        dialog.ShowInTaskbar = false;
                        dialog.Owner = Application.Current.MainWindow;
                        dialog.ShowDialog();
                    }
                }
            }
        }
        bool CanExecuteScreenMenu_ModifyParamCommand(object device)
        {
            return true;
        }

        /// <summary>
        /// Node.ID is used as the screen-mapping key. For screen nodes DrawGraph builds it from the
        /// item's ScreenID. The dialog opens only when that ID is present in the mapping.
        /// </summary>
        private void OnScreenMenu_ChannelMappingCommand(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(node.ID))
                {
                    DeviceTopo_ChannelMappingDialog dialog = new DeviceTopo_ChannelMappingDialog(node.ID);
                    dialog.Owner = Application.Current.MainWindow;
                    dialog.ShowInTaskbar = false;
                    dialog.ShowDialog();

                }
            }
        }
        bool CanExecuteScreenMenu_ChannelMappingCommand(object device)
        {
            return true;
        }

        /// <summary>
        /// Same guard and dialog handling as channel mapping, for the echo-mapping dialog.
        /// </summary>
        private void OnScreenMenu_EchoMappingCommand(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(node.ID))
                {
                    DeviceTopo_EchoMappingDialog dialog = new DeviceTopo_EchoMappingDialog(node.ID);
                    dialog.Owner = Application.Current.MainWindow;
                    dialog.ShowInTaskbar = false;
                    dialog.ShowDialog();

                }
            }
        }
        bool CanExecuteScreenMenu_EchoMappingCommand(object device)
        {
            return true;
        }

        /// <summary>
        /// This action is the only screen menu action that opens its dialog without checking that
        /// node.ID exists in the screen mapping.
        /// </summary>
        private void OnScreenMenu_OSDCommand(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                ScreenPage_OSDSetupDialog dialog = new ScreenPage_OSDSetupDialog(node.ID);
                dialog.Owner = Application.Current.MainWindow;
                dialog.ShowInTaskbar = false;
                dialog.ShowDialog();
            }
        }
        bool CanExecuteScreenMenu_OSDCommand(object device)
        {
            return true;
        }

        /// <summary>
        /// Opens the base-map setup dialog for a screen that exists in the mapping.
        /// </summary>
        private void OnScreenMenu_BaseMapCommand(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(node.ID))
                {
                    ScreenPage_BaseMapSetupDialog dialog = new ScreenPage_BaseMapSetupDialog(node.ID);
                    dialog.Owner = Application.Current.MainWindow;
                    dialog.ShowInTaskbar = false;
                    dialog.ShowDialog();
                }
            }
        }
        bool CanExecuteScreenMenu_BaseMapCommand(object device)
        {
            return true;
        }

        private void OnScreenMenu_OutputTestCommand(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(node.ID))
                {
                    // The dialog receives the fixed arguments 0 and false along with the screen
                    // ID.
                    ScreenPage_OutputTestDialog dialog = new ScreenPage_OutputTestDialog(0, node.ID, false);
                    dialog.Owner = Application.Current.MainWindow;
                    dialog.ShowInTaskbar = false;
                    dialog.ShowDialog();
                }
            }

        }
        bool CanExecuteScreenMenu_OutputTestCommand(object device)
        {
            return true;
        }

        /// <summary>
        /// Deleting does not remove the entry from the mapping. It marks the ScreenInfo disabled
        /// and sends it to the service. This disabled state is what AddScreen treats as a free
        /// slot.
        /// </summary>
        private void OnScreenMenu_DeleteScreenCommand(object device)
        {
            Node node = device as Node;
            if (node != null)
            {
                if (AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(node.ID))
                {
                    //消除屏幕
                    ScreenInfo currentScreenInfo = AthenaIIData.ScreenIDScreenInfoMapping[node.ID];
                    currentScreenInfo.IsEnabled = false;
                    // The graph is not redrawn here. A redraw follows only when
                    // OnSetScreenInfoComplete reports success with a ScreenInfo.
                    AthenaIIService.SetScreenInfo(currentScreenInfo);
                }
            }
        }
        bool CanExecuteScreenMenu_DeleteScreenCommand(object device)
        {
            return true;
        }

        #endregion

        #endregion

        #region 数据绑定
        /// <summary>
        /// Bound graph. DrawGraph replaces the whole object instead of editing nodes in place, so
        /// this setter is what tells the view to rebuild.
        /// </summary>
        public Graph GraphList
        {
            get
            {
                return graphList;
            }
            set
            {
                graphList = value;
                OnPropertyChanged("GraphList");
            }
        }

        /// <summary>
        /// Each of these setters raises PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public double GraphWidth
        {
            get
            {
                return graphWidth;
            }
            set
            {
                graphWidth = value;
                OnPropertyChanged("GraphWidth");
            }
        }
        public double GraphHeight
        {
            get
            {
                return graphHeight;
            }
            set
            {
                graphHeight = value;
                OnPropertyChanged("GraphHeight");
            }
        }

        public double PanelWidth
        {
            get
            {
                return panelWidth;
            }
            set
            {
                panelWidth = value;
                OnPropertyChanged("PanelWidth");
            }
        }
        public double PanelHeight
        {
            get
            {
                return panelHeight;
            }
            set
            {
                panelHeight = value;
                OnPropertyChanged("PanelHeight");
            }
        }

        public bool IsNodeChanged
        {
            get
            {
                return isNodeChanged;
            }
            set
            {
                isNodeChanged = value;
                OnPropertyChanged("IsNodeChanged");
            }
        }
        #endregion

        /// <summary>
        /// Two-pass layout. The first pass gives every TopologyList item a position and a Node. The
        /// second pass links each node to its children's nodes and sets its add-screen menu. The
        /// new graph is published only at the end, so any exception, which is logged and not
        /// rethrown, leaves the previous graph on screen.
        /// </summary>
        private void DrawGraph(int maxDepth)
        {
            try
            {
                // These locals hide the fields of the same names. The fields change only through
                // the property assignments at the end.
                double graphHeight = 0;
                double graphWidth = 0;
                // Row spacing 130 and column spacing 200. GetParentPositionIfChildHadPosition uses
                // the 130 as its search step as well.
                int verticalMarginSpan = 130;
                int horazontalMarginSpan = 200;

                Graph graph = new Graph();
                // URI to placed position. Children placed during recursion are stored here, so
                // when they come up later as top-level items they keep that position.
                Dictionary<string, Point> nodeLocationUrlMapping = new Dictionary<string, Point>();
                Point position = new Point(0, 0);
                // Column X to the largest Y used in that column. New children in an occupied
                // column are stacked 130 below this value.
                Dictionary<double, double> currentColumnMaxPosition = new Dictionary<double, double>();

                // Names are rewritten before layout, so every redraw, including a language change,
                // reads the resource strings again.
                foreach (DeviceTopologyInfo item in AthenaIIData.TopologyList)
                {
                    switch (item.Type)
                    {
                        case DeviceType.Athena:
                            item.Name = (string)Application.Current.FindResource("ScreenManager_DeviceTopo_Device");
                            break;
                        case DeviceType.Screen:
                            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
                            {
                                // Only in the Athena application are screen names replaced, with a
                                // localized word plus the one-based number, e.g. ScreenID 2
                                // becomes the word followed by 3.
                                item.Name = ((string)Application.Current.FindResource("ScreenManager_Dialog_Screen")) + (item.ScreenID + 1);
                            }
                            break;
                    }

                    Point currentItemPosition = new Point();

                    // An item already placed as someone's child gets its node at the stored
                    // position, and no layout work is done for it.
                    if (nodeLocationUrlMapping.ContainsKey(item.Uri))
                    {
                        currentItemPosition = nodeLocationUrlMapping[item.Uri];
                        Node depNode = new Node(item.Name, item.ScreenID, item.Type, currentItemPosition.X, currentItemPosition.Y, item.Uri, item.IsCanControled,string.Empty);
                        depNode.SetScreenImageEnabled(item.IsEnabled, item.ScreenOSDIsEnabled);
                        graph.Nodes.Add(depNode);
                    }
                    else
                    {
                        // New top-level items start at the running root position, which begins at
                        // (0,0) and moves down below the current graph height after each
                        // independent root.
                        currentItemPosition = position;
                        graphHeight = Math.Max(currentItemPosition.Y, graphHeight);
                        graphWidth = Math.Max(currentItemPosition.X, graphWidth);

                        double currentAreaPositionY = graphHeight;
                        bool isChildHadPosition = false;
                        bool isDeviceInGraph = false;

                        // The recursion places this item's whole subtree and returns the item's
                        // own position. The ref flags report whether the item was attached to
                        // nodes that were already in the graph.
                        Point nodePosition = GetCurrentNodePositionDepth(item, currentItemPosition, horazontalMarginSpan
                            , verticalMarginSpan, ref graphWidth, ref graphHeight, nodeLocationUrlMapping, ref currentAreaPositionY, ref isChildHadPosition
                            , ref isDeviceInGraph, currentColumnMaxPosition);

                        // If the item was attached to existing nodes, it sits among them and the
                        // next root keeps its start row. Otherwise the next root starts 130 below
                        // the tallest node so far.
                        if (!isDeviceInGraph)
                        {
                            position.Y = graphHeight + verticalMarginSpan;
                        }

                        // This check guards against a URI that the recursion has already stored,
                        // so Dictionary.Add never throws on a duplicate key.
                        if (!nodeLocationUrlMapping.ContainsKey(item.Uri))
                        {
                            nodeLocationUrlMapping.Add(item.Uri, nodePosition);

                            if (currentColumnMaxPosition.ContainsKey(nodePosition.X))
                            {
                                if (nodePosition.Y > currentColumnMaxPosition[nodePosition.X])
                                {
                                    currentColumnMaxPosition[nodePosition.X] = nodePosition.Y;
                                }
                            }
                            else
                            {
                                currentColumnMaxPosition.Add(nodePosition.X, nodePosition.Y);
                            }
                        }
                        Node node = new Node(item.Name, item.ScreenID, item.Type, nodePosition.X, nodePosition.Y, item.Uri, item.IsCanControled,string.Empty);
                        node.SetScreenImageEnabled(item.IsEnabled, item.ScreenOSDIsEnabled);
                        graph.Nodes.Add(node);
                    }
                }

                // Second pass. It needs every node created first, because a child may appear later
                // in TopologyList than its parent.
                foreach (DeviceTopologyInfo item in AthenaIIData.TopologyList)
                {
                    Node node = null;
                    foreach (Node n in graph.Nodes)
                    {
                        if (item.Uri == n.URL)
                        {
                            node = n;
                            break;
                        }
                    }
                    if (node != null)
                    {
                        bool isHadScreen = false;
                        // Add-screen is offered only on an Athena node, when device info exists
                        // and the device has fewer children than ScreenCountMaxValue.
                        if (item.Type == DeviceType.Athena && AthenaIIData.AthenaIIInfo != null && item.Children.Count < AthenaIIData.AthenaIIInfo.ScreenCountMaxValue)
                        {
                            isHadScreen = true;
                        }
                        node.SetAddScreenMenuEnabled(isHadScreen);

                        // Each child URI is linked to the first graph node with that URL. A link
                        // already present is not added twice.
                        foreach (DeviceTopologyChildren depNode in item.Children)
                        {
                            foreach (Node gn in graph.Nodes)
                            {
                                if (depNode.Uri == gn.URL)
                                {
                                    if (node.NodeDependencies.Contains(gn))
                                    {
                                        break;
                                    }
                                    node.NodeDependencies.Add(gn);
                                    break;
                                }
                            }
                        }
                    }
                }
                // The constant margins extend the bound size past the largest node origin, since
                // the coordinates tracked above are origins and not far edges.
                GraphWidth = graphWidth + 135;
                GraphHeight = graphHeight + 100;
                // Assigned last, after all positions and dependencies are final, so the view
                // rebuilds once from a complete graph.
                GraphList = graph;
            }
            catch (Exception e)
            {
                // Layout errors are only logged. The caller continues with the old GraphList and
                // sizes.
                logger.Error(e.Message, new object[] { e });
            }
        }

        /// <summary>
        /// Recursively places one item and its subtree. The item is tentatively at
        /// currentItemPosition and each child goes one column to the right. The return value is the
        /// item's final position. isChildHadPosition tells the caller that this item was already
        /// placed, and isDeviceInGraph reports whether the item ended up attached to existing
        /// nodes.
        /// </summary>
        private static Point GetCurrentNodePositionDepth(DeviceTopologyInfo topo,
            Point currentItemPosition, 
            int horazontalMarginSpan, 
            int verticalMarginSpan,
            ref double GraphWidth,
            ref double GraphHeight,
            Dictionary<string, Point> NodeIdLocationMapping,
            ref double currentAreaPositionY,
            ref bool isChildHadPosition,
            ref bool isDeviceInGraph,
            Dictionary<double, double> CurrentColumnMaxPosition)
        {
            Point tmpPoint = currentItemPosition;
            // Already-placed item: the caller is told to sit one column to the left of it at the
            // same row. For example, a stored (400,130) returns (200,130) and sets
            // isChildHadPosition.
            if (NodeIdLocationMapping.ContainsKey(topo.Uri))
            {
                Point point = NodeIdLocationMapping[topo.Uri];
                tmpPoint.Y = point.Y;
                tmpPoint.X = point.X - horazontalMarginSpan;
                currentAreaPositionY = Math.Max(currentAreaPositionY, tmpPoint.Y);
                isChildHadPosition = true;
            }
            else
            {
                int index = 0;

                double firstPosition = currentItemPosition.Y;
                double lastPosition = currentItemPosition.Y;
                double TmpTmpPositionY = tmpPoint.Y;
                isChildHadPosition = false;
                foreach (DeviceTopologyChildren node in topo.Children)
                {
                    // A child counts unless TopologyList holds it as a Screen item that cannot be
                    // controlled. Such screens get no slot and do not advance index. Children not
                    // found in TopologyList still get a slot.
                    bool isHadScreen = true;
                    foreach (DeviceTopologyInfo target in AthenaIIData.TopologyList)
                    {
                        if (node.Uri == target.Uri)
                        {
                            if (target.IsCanControled || target.Type != DeviceType.Screen)
                            {
                                break;
                            }
                            else
                            {
                                isHadScreen = false;
                                break;
                            }
                        }
                    }
                    if (!isHadScreen)
                    {
                        continue;
                    }

                    // Calc next topo node position
                    double nextNodePosX = currentItemPosition.X + horazontalMarginSpan;
                    // Without a column entry, siblings step down 130 from the parent's row. Once a
                    // column has entries, the next child goes 130 below the column's largest Y.
                    // For example, after a first child at (200,0), the second goes to (200,130).
                    double nextNodePosY = currentItemPosition.Y + index * verticalMarginSpan;
                    if (CurrentColumnMaxPosition.ContainsKey(nextNodePosX))
                    {
                        nextNodePosY = CurrentColumnMaxPosition[nextNodePosX] + verticalMarginSpan;
                    }
                    Point point = new Point(nextNodePosX, nextNodePosY);
                    Point realChildPosition = point;
                    //把这个point看作上层的position传递给子元素，如果子元素没有dependency，那么它的position就是这个值，否则通过它计算得到子元素的真实position
                    foreach (DeviceTopologyInfo target in AthenaIIData.TopologyList)
                    {
                        if (node.Uri == target.Uri)
                        {
                            // The child is laid out with its own subtree from the tentative point.
                            // Only a child found in TopologyList is laid out this way. Any other
                            // child keeps the tentative point.
                            realChildPosition = GetCurrentNodePositionDepth(target, point, horazontalMarginSpan, verticalMarginSpan, ref GraphWidth, ref GraphHeight, NodeIdLocationMapping, ref currentAreaPositionY, ref isChildHadPosition, ref isDeviceInGraph, CurrentColumnMaxPosition);
                            break;
                        }
                    }
                    // The first counted child fixes the top of the span and is the default row for
                    // the parent.
                    if (index == 0)
                    {
                        firstPosition = realChildPosition.Y;
                        lastPosition = realChildPosition.Y;
                        tmpPoint.Y = realChildPosition.Y;
                        TmpTmpPositionY = realChildPosition.Y;
                    }

                    //保存永久的位置到字典里
                    if (!NodeIdLocationMapping.ContainsKey(node.Uri))
                    {
                        // Children are recorded here as they are placed, so siblings and later
                        // parents see them as occupied or already placed.
                        NodeIdLocationMapping.Add(node.Uri, realChildPosition);
                        if (CurrentColumnMaxPosition.ContainsKey(realChildPosition.X))
                        {
                            if (realChildPosition.Y > CurrentColumnMaxPosition[realChildPosition.X])
                            {
                                CurrentColumnMaxPosition[realChildPosition.X] = realChildPosition.Y;
                            }
                        }
                        else
                        {
                            CurrentColumnMaxPosition.Add(realChildPosition.X, realChildPosition.Y);
                        }
                    }

                    // The flag comes from the child's recursion, and is true only when that child
                    // was already placed. The parent then moves to the column the recursion
                    // returned and takes a free row near the child.
                    if (isChildHadPosition)
                    {
                        tmpPoint.X = realChildPosition.X;
                        TmpTmpPositionY = GetParentPositionIfChildHadPosition(realChildPosition, verticalMarginSpan, NodeIdLocationMapping);
                    }

                    lastPosition = realChildPosition.Y;
                    index++;

                    //计算graph的最大width和height，用于后续为panel赋值
                    GraphWidth = Math.Max(realChildPosition.X, GraphWidth);
                    GraphHeight = Math.Max(realChildPosition.Y, GraphHeight);
                }
                // Reset before the decision below, so that this flag, shared across the whole
                // recursion, ends with the value set by this level.
                isDeviceInGraph = false;
                //如果该节点下面没有子节点，还需要判断之前是否是空关系
                //如果是空关系，需要看该节点是否有空白位置，如果有需要计算到ChildPosition中去
                //如果不是空关系，还需要判断TmpPosition中的y值是否在graph中的确存在，因为它有可能不存在，如果不存在，还需要通过重复方式赋值
                if (!isChildHadPosition)
                {
                    //需要根据该节点右边空白位置进行重新排版
                    tmpPoint.Y = tmpPoint.Y + (lastPosition - firstPosition) / 2;
                    // Centers the parent between its first and last counted child, then slides it
                    // to a free row. For example, children at rows 0 and 260 put the parent at
                    // 130. With no counted children, first equals last and the row is unchanged.
                    tmpPoint.Y = GetParentPositionIfChildHadPosition(tmpPoint, verticalMarginSpan, NodeIdLocationMapping);
                }
                else
                {
                    //需要从缓存中获取之前该节点的前置节点的position信息，然后在外层赋给tmpPosition
                    //说明该节点下面是有子节点并且子节点是存在图中的
                    tmpPoint.Y = TmpTmpPositionY;
                    // Attached to existing nodes, so DrawGraph keeps the next root's start row
                    // unchanged.
                    isDeviceInGraph = true;
                    // Cleared so that the caller one level up does not mistake this freshly placed
                    // item for one that was already placed.
                    isChildHadPosition = false;
                }

            }
            // The current area height tracks the lowest row returned by any level of the
            // recursion.
            currentAreaPositionY = Math.Max(currentAreaPositionY, tmpPoint.Y);

            return tmpPoint;
        }

        /// <summary>
        /// Returns the nearest row in the point's column where no recorded position lies within 70
        /// of it. It probes the start row, then +130, −130, +260, −260 and so on from the start.
        /// For example, start 130 with a node at 130 tries 260 first.
        /// </summary>
        private static double GetParentPositionIfChildHadPosition(Point NodeP, double VerticalMarginSpan, Dictionary<string, Point> NodeIdLocationMapping)
        {
            Point point = NodeP;
            bool calResult = false;
            double divTime = VerticalMarginSpan;
            bool flag = true;
            // The step grows by the spacing each time and the direction alternates, which produces
            // the outward-alternating probe sequence described above.
            while (!calResult)
            {
                bool isNotZero = false;

                foreach (Point p2 in NodeIdLocationMapping.Values)
                {
                    if (point.X == p2.X)
                    {
                        // The bounds are exclusive, so rows exactly 70 or more apart do not
                        // conflict. Rows a full 130 apart always pass.
                        if (point.Y < p2.Y + 70 && point.Y > p2.Y - 70)
                        {
                            isNotZero = true;
                            break;
                        }
                        else if (point.Y < 0)
                        {
                            // A negative row is rejected only in a column that has at least one
                            // recorded position. In an empty column any row, negative included, is
                            // accepted.
                            isNotZero = true;
                            break;
                        }
                    }
                }

                if (isNotZero)
                {
                    if (flag)
                    {
                        point.Y = point.Y + divTime;
                    }
                    else
                    {
                        point.Y = point.Y - divTime;
                    }
                    //悬浮节点没有空间，重复该过程
                    divTime = divTime + VerticalMarginSpan;
                }
                else
                {
                    calResult = true;
                }
                // The direction flips on every pass, including the final one, but the flip has no
                // effect after the loop ends.
                flag = !flag;
            }

            return point.Y;
        }

        /// <summary>
        /// Light refresh: updates the screen images of the existing nodes without relaying out the
        /// graph or rebuilding the data.
        /// </summary>
        private void UpdateTopoScreenEnabled()
        {
            foreach (Node node in GraphList.Nodes)
            {
                if (node.Type == DeviceType.Screen && AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(node.ID))
                {
                    ScreenInfo screenInfo = AthenaIIData.ScreenIDScreenInfoMapping[node.ID];
                    bool isOSDEnabled = true;
                    // OSD shows as enabled unless a gap is negative. A full redraw takes this
                    // state from the topology item's ScreenOSDIsEnabled instead.
                    if (screenInfo.VerticalGap < 0 || screenInfo.HorizontalGap < 0)
                    {
                        isOSDEnabled = false;
                    }
                    node.SetScreenImageEnabled(screenInfo.IsEnabled,isOSDEnabled);
                }
            }
        }

        /// <summary>
        /// 设置屏幕回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void AthenaIIService_OnSetScreenInfoComplete(object sender, SetScreenInfoEventArgs args)
        {
            // Failed or empty results do nothing, so the graph keeps showing the state from before
            // the request.
            if (args.IsSuccess)
            {
                ScreenInfo info = args.ScreenInfomation;
                if (info != null)
                {
                    // The data update comes before the redraw because DrawGraph reads the data it
                    // updates. This refresh uses UpdateDeviceTopoData, not the full
                    // InitDeviceTopoData of the refresh command.
                    AthenaIIData.UpdateDeviceTopoData();
                    RefreshTopo();
                }
            }
        }
        /// <summary>
        /// Lets other views ask for either a cheap image update (true) or a full relayout (false).
        /// </summary>
        void ScreenManagerViewModel_RefreshTopoEvent(bool onlyEnabled)
        {
            if (onlyEnabled)
            {
                RefreshTopoEnabled();
            }
            else
            {
                RefreshTopo();
            }
        }
        /// <summary>
        /// Detaches this instance's handlers when the screen manager clears its view models.
        /// </summary>
        void ScreenManagerViewModel_ClearViewModelEvent()
        {
            Clear();
        }
        /// <summary>
        /// Re-subscribes and redraws. Because Init always adds handlers, this depends on a Clear
        /// having run before it.
        /// </summary>
        void ScreenManagerViewModel_InitViewModelEvent()
        {
            Init();
        }
        /// <summary>
        /// Relayouts from the current data without reloading it from the device.
        /// </summary>
        public void RefreshTopo()
        {
            DrawGraph(2);
        }
        /// <summary>
        /// Updates only the enabled and OSD images of screen nodes.
        /// </summary>
        public void RefreshTopoEnabled()
        {
            UpdateTopoScreenEnabled();
        }
        /// <summary>
        /// Redraws so that node names, which DrawGraph reads from the application resources, follow
        /// the new language.
        /// </summary>
        public void ManualChangeLaguage()
        {
            // DrawGraph already logs its own failures. This catch also covers anything thrown
            // outside it, so a language change never throws into the service.
            try
            {
                RefreshTopo();
            }
            catch (Exception e)
            {
                logger.Error(e.Message, new object[] { e });
            }
        }
    }
}
