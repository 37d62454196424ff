/*
 * Shows one screen's wall as a grid of tiles with a window layer stacked above it, and keeps a map
 * from window ID to window control. AddWindow wires each window's close, parameter, signal and
 * z-order callbacks straight to service requests. The wall itself changes only through
 * InitScreenWindows, AddWindow, RemoveWindow and ClearWindows, for example after the device
 * reports a screen's windows. The constructor subscribes to three static events that Clear must
 * release. Each handler ignores other screen IDs and queues its work through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.ViewModels;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 屏幕墙：按行列排列的屏幕块（ScreenBackItem）与其上的窗口（ScreenWindowItemEx）；
    /// 开窗、关窗、修改窗口与逻辑名称的请求发给设备，设备应答后由 ScreenPage 更新
    /// </summary>
    public class ScreenWall : UserControl
    {
        private readonly UniformGrid tiles = new UniformGrid();
        private readonly Grid windows = new Grid();
        /// <summary>
        /// Keyed by window ID and kept in step with the window layer's children by AddWindow,
        /// RemoveWindow and ClearWindows.
        /// </summary>
        private readonly Dictionary<int, ScreenWindowItemEx> windowItems = new Dictionary<int, ScreenWindowItemEx>();

        public ScreenWall()
        {
            // Both layers share one Grid cell, and windows is added second so it draws above the
            // tiles.
            Grid root = new Grid();
            root.Children.Add(tiles);
            root.Children.Add(windows);
            Content = root;
            ScreenPageViewModel.OnNotifyWindowImageEvent += ScreenPageViewModel_OnNotifyWindowImageEvent;
            ScreenPageViewModel.OnNotifyClearWindowImageEvent += ScreenPageViewModel_OnNotifyClearWindowImageEvent;
            // Static events keep a reference to this control until Clear unsubscribes.
            AthenaIIData.OnNotifyScreenWindowsComplate += AthenaIIData_OnNotifyScreenWindowsComplate;
        }

        /// <summary>
        /// 取消对预览图像与窗口通知（静态事件）的订阅
        /// </summary>
        public void Clear()
        {
            ScreenPageViewModel.OnNotifyWindowImageEvent -= ScreenPageViewModel_OnNotifyWindowImageEvent;
            ScreenPageViewModel.OnNotifyClearWindowImageEvent -= ScreenPageViewModel_OnNotifyClearWindowImageEvent;
            AthenaIIData.OnNotifyScreenWindowsComplate -= AthenaIIData_OnNotifyScreenWindowsComplate;
        }

        /// <summary>
        /// 设备通知本屏窗口变化（如调用场景后）时按缓存重建窗口
        /// </summary>
        private void AthenaIIData_OnNotifyScreenWindowsComplate(int screenID)
        {
            if (screenID == ID)
            {
                // Queued through the dispatcher so the rebuild runs on the UI thread, whatever
                // thread raised the event.
                Dispatcher.BeginInvoke(new Action(InitScreenWindows));
            }
        }

        /// <summary>
        /// 按设备缓存的该屏窗口重建屏幕墙上的窗口
        /// </summary>
        public void InitScreenWindows()
        {
            // Clears first, so a screen with no cached entry ends up with no windows.
            ClearWindows();
            Dictionary<int, ScreenWinInfo> winInfos;
            if (AthenaIIData.ScreenIDWindowItemsList.TryGetValue(ID, out winInfos))
            {
                foreach (ScreenWinInfo winInfo in winInfos.Values)
                {
                    AddWindow(winInfo);
                }
            }
        }

        /// <summary>
        /// 预览线程送来的本屏图像交给显示该信号的窗口
        /// </summary>
        private void ScreenPageViewModel_OnNotifyWindowImageEvent(int screenID, int channelID, BitmapFrame frame, int imagePos, int imageType)
        {
            if (screenID == ID)
            {
                // Iterates the copy that Windows returns, so windows added or removed during the
                // loop cannot invalidate it.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (ScreenWindowItemEx item in Windows)
                    {
                        item.UpdateWindowImage(channelID, frame);
                    }
                }));
            }
        }

        private void ScreenPageViewModel_OnNotifyClearWindowImageEvent(int screenID)
        {
            if (screenID == ID)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (ScreenWindowItemEx item in Windows)
                    {
                        item.ClearWindowImage();
                    }
                }));
            }
        }

        public int ID { get; set; }
        public double ScreenProportion { get; set; }
        public double TotalWidth { get; set; }
        public double TotalHeight { get; set; }
        public int HorizontalNumber { get; set; }
        public int VerticalNumber { get; set; }
        public int HorizontalPixel { get; set; }
        public int VerticalPixel { get; set; }
        public int SplitCount { get; set; }
        public int HorizontalGap { get; set; }
        public int VerticalGap { get; set; }
        public int HorizontalVNumber { get; set; }
        public int VerticalVNumber { get; set; }
        public int HorizontalVTotalPixel { get; set; }
        public int VerticalVTotalPixel { get; set; }
        public bool VModeEnable { get; set; }
        public bool VPixEnable { get; set; }

        /// <summary>
        /// 按行列（虚拟模式时为虚拟行列）重建屏幕块，names 为逻辑 ID 到名称的映射
        /// </summary>
        public void InitScreenItems(Dictionary<int, string> names)
        {
            // Virtual mode swaps in the virtual counts: with VModeEnable set and 4×2 virtual
            // screens, eight tiles are built whatever the physical counts are.
            int hNum = VModeEnable ? HorizontalVNumber : HorizontalNumber;
            int vNum = VModeEnable ? VerticalVNumber : VerticalNumber;
            tiles.Children.Clear();
            tiles.Columns = hNum;
            tiles.Rows = vNum;
            for (int row = 0; row < vNum; row++)
            {
                for (int col = 0; col < hNum; col++)
                {
                    string name;
                    // Names are looked up by row-major index: on a 4-column wall, row 1 column 2
                    // uses key 6, and a missing key leaves the name null.
                    names.TryGetValue(row * hNum + col, out name);
                    tiles.Children.Add(new ScreenBackItem(this, row, col, name));
                }
            }
        }

        public void ModifyLogicalName(int logicalID, string name)
        {
            // The logical name is sent to the device only when the dialog is confirmed; the wall
            // is not changed here.
            ScreenPage_SetlogicalNameDialog dialog = new ScreenPage_SetlogicalNameDialog(name, name);
            dialog.Owner = Application.Current.MainWindow;
            if (dialog.ShowDialog() == true)
            {
                AthenaIIService.SetLogicalNameInfos(ID, logicalID, dialog.NameTxt);
            }
        }

        public void OpenNewWindowRequest(ScreenWinInfo winInfo)
        {
            // Stamps this wall's screen ID and only sends the request; nothing is added to the
            // wall here.
            winInfo.ScreenID = ID;
            AthenaIIService.OpenScreenWindow(winInfo);
        }

        public void AddWindow(ScreenWinInfo winInfo)
        {
            winInfo.ScreenID = ID;
            // Removing any window with the same ID first makes re-adding that ID replace it rather
            // than duplicate it.
            RemoveWindow(winInfo.ID);
            ScreenWindowItemEx item = new ScreenWindowItemEx(this, winInfo);
            // The lambdas read ID when they are invoked, so they target whatever screen ID the
            // wall holds at that moment.
            item.CloseWindowItemEvent = winID => AthenaIIService.CloseScreenWindow(ID, winID);
            item.ModifyWindowItemParameterEvent = info => AthenaIIService.ModifyWinParam(info);
            item.ModifyWindowItemSignalEvent = info => AthenaIIService.ModifyWinSignal(info);
            item.ModifyWindowItemZIndexEvent = (winID, indexCmd) => AthenaIIService.ModifyWinZIndex(ID, winID, indexCmd);
            windowItems[winInfo.ID] = item;
            windows.Children.Add(item);
        }

        public ScreenWindowItemEx GetWindow(int winID)
        {
            ScreenWindowItemEx item;
            windowItems.TryGetValue(winID, out item);
            return item;
        }

        public IEnumerable<ScreenWindowItemEx> Windows
        {
            // Returns a copy, so callers can add or remove windows while they enumerate it.
            get { return windowItems.Values.ToList(); }
        }

        public void RemoveWindow(int winID)
        {
            ScreenWindowItemEx item = GetWindow(winID);
            if (item != null)
            {
                windows.Children.Remove(item);
                windowItems.Remove(winID);
            }
        }

        public void ClearWindows()
        {
            windows.Children.Clear();
            windowItems.Clear();
        }
    }
}
