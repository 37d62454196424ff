/*
 * Shows one window of a video wall as a box inside its ScreenWall that can be moved, resized,
 * maximized and given a signal, with a live preview image of that signal. Its position is kept
 * twice: as inclusive wall-pixel corners X0/Y0/X1/Y1 in viewModel and as this control's Margin,
 * and the code converts one into the other after each edit. Position, border and dialog edits
 * change viewModel first and then raise a request event for the owner, while a dropped signal is
 * only sent as a request. validateViewModel keeps the last confirmed values, so the public
 * response methods either adopt a result or roll viewModel back to them.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace Valtano.Frameworks.ScreenManager.UserControls
{
    using EvdeVex.Common.LoggerManager;
    using EvdeVex.Common.Models;
    using Valtano.Frameworks.ScreenManager.ViewModels;
    using Valtano.Frameworks.ScreenManager.Views.Dialogs;
    using EvdeVex.Core.Services;
    using EvdeVex.Core.Datas;
    using EvdeVex.Common.Utilitys;
    using Valtano.Frameworks.ScreenManager.Models;

    public partial class ScreenWindowItemEx : UserControl
    {
        #region Parameters
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private bool IsDraged = false;
        /// <summary>
        /// Smallest width and height that an edge resize in thumbSlide_DragDelta may leave. They
        /// are in the control's own drawn units, not wall pixels, and a step that would go below
        /// them is ignored for that delta.
        /// </summary>
        private const int WinWidthMinValue = 80;
        private const int WinHeightMinValue = 40;
        /// <summary>
        /// Bound as DataContext, so every change here shows on screen at once; it holds the working
        /// values, which can run ahead of what the owner has accepted.
        /// </summary>
        private ScreenWindowItemViewModel viewModel = new ScreenWindowItemViewModel();
        /// <summary>
        /// Last confirmed copy of the window's parameters. The response methods either refresh it
        /// or copy it back into viewModel to undo a rejected edit.
        /// </summary>
        private ScreenWindowItemViewModel validateViewModel = new ScreenWindowItemViewModel();
        /// <summary>
        /// Supplies the geometry every conversion here relies on: wall size in pixels
        /// (TotalWidth/TotalHeight), drawn size (ActualWidth/ActualHeight), ScreenProportion,
        /// screen counts, pixels per screen, gaps between screens and SplitCount.
        /// </summary>
        private ScreenWall ParentWall;

        public int ZIndex { get; set; }
        /// <summary>
        /// Set on each DragDelta of the move thumb and reset at DragStarted, so a press and release
        /// without movement sends no request.
        /// </summary>
        public bool IsDragPositon { get; set; }
        /// <summary>
        /// True while the window is maximized by a double-click and the LastPositon values hold the
        /// corners to restore. Any drag, resize or dialog edit clears it, so the next double-click
        /// maximizes afresh instead of jumping back.
        /// </summary>
        public bool IsHasLastPositon { get; set; }
        public double LastPositonX0 { get; set; }
        public double LastPositonX1 { get; set; }
        public double LastPositonY0 { get; set; }
        public double LastPositonY1 { get; set; }
        /// <summary>
        /// Corners captured when a move starts; winItemThumb_DragCompleted compares them with
        /// viewModel to decide whether the move changed anything.
        /// </summary>
        public double TempPositonX0 { get; set; }
        public double TempPositonX1 { get; set; }
        public double TempPositonY0 { get; set; }
        public double TempPositonY1 { get; set; }
        #endregion

        #region Events, Delegates
        /// <summary>
        /// Callbacks to the owner, each raised by one of the private request methods near the end
        /// of the class. ModifyWindowParamResponse and ModifyWindowSignalResponse are how the
        /// outcome of parameter and signal requests is reported back.
        /// </summary>
        public delegate void ModifyWindowItemParameterHandler(ScreenWinInfo param);
        /// <summary>
        /// indexCmd carries one of the strings "top", "bottom", "up" or "down", as sent by the
        /// context-menu handlers in this class.
        /// </summary>
        public delegate void ModifyWindowItemZIndexHandler(int winID, string indexCmd);
        public delegate void ModifyWindowItemSignalHandler(ScreenWinInfo winInfo);
        public delegate void CloseWindowItemHandler(int winID);
        public ModifyWindowItemParameterHandler ModifyWindowItemParameterEvent;
        public ModifyWindowItemSignalHandler ModifyWindowItemSignalEvent;
        public CloseWindowItemHandler CloseWindowItemEvent;
        public ModifyWindowItemZIndexHandler ModifyWindowItemZIndexEvent;
        #endregion

        /// <summary>
        /// winInfo and winInfo.SourceInfo are read without null checks. ParentWall must be assigned
        /// before anything else, because both the border width and the margin use its
        /// ScreenProportion.
        /// </summary>
        public ScreenWindowItemEx(ScreenWall parentWall, ScreenWinInfo winInfo)
        {
            this.ParentWall = parentWall;

            this.InitializeComponent();

            //ScreenWindowItemViewModel
            this.DataContext = viewModel;

            //保存原始数据
            validateViewModel.ScreenID = viewModel.ScreenID = winInfo.ScreenID;
            validateViewModel.AthenaID = viewModel.AthenaID = winInfo.AthenaID;
            validateViewModel.ID = viewModel.ID = winInfo.ID;
            validateViewModel.X0 = viewModel.X0 = winInfo.X0;
            validateViewModel.X1 = viewModel.X1 = winInfo.X1;
            validateViewModel.Y0 = viewModel.Y0 = winInfo.Y0;
            validateViewModel.Y1 = viewModel.Y1 = winInfo.Y1;
            validateViewModel.SubChannelID = viewModel.SubChannelID = winInfo.SourceInfo.SubID;
            validateViewModel.ChannelID = viewModel.ChannelID = winInfo.SourceInfo.ID;
            validateViewModel.HStart = viewModel.HStart = winInfo.SourceInfo.HStart;
            validateViewModel.HSize = viewModel.HSize = winInfo.SourceInfo.HSize;
            validateViewModel.VStart = viewModel.VStart = winInfo.SourceInfo.VStart;
            validateViewModel.VSize = viewModel.VSize = winInfo.SourceInfo.VSize;
            validateViewModel.URL = viewModel.URL = winInfo.SourceInfo.URL;
            validateViewModel.BColor = viewModel.BColor = winInfo.BColor;
            validateViewModel.BWidth = viewModel.BWidth = winInfo.BWidth;
            // A nonzero border width is scaled to drawn units and kept at least 1, so a thin
            // border stays visible when the wall is drawn small. For example, BWidth 2 at
            // ScreenProportion 0.2 gives 0.4, which is raised to 1. A zero width stays zero and
            // means no border.
            if (viewModel.BWidth != 0)
            {
                validateViewModel.BorderWidth = viewModel.BorderWidth = Math.Max((viewModel.BWidth * ParentWall.ScreenProportion), 1);
            }
            else
            {
                validateViewModel.BorderWidth = viewModel.BorderWidth = 0;
            }

            //Window大小(Margin)
            this.UpdateWindowMargin();
        }

        /// <summary>
        /// Turns inclusive wall-pixel corners into margins inside the wall control. Right and
        /// bottom subtract one extra pixel because X1/Y1 name the last covered pixel, not the one
        /// after it. Example: TotalWidth 3840, ScreenProportion 0.25, X0 960 and X1 1919 give left
        /// 240 and right (3840 - 1919 - 1) * 0.25 = 480.
        /// </summary>
        public void UpdateWindowMargin()
        {
            double left = viewModel.X0 * ParentWall.ScreenProportion;
            double top = viewModel.Y0 * ParentWall.ScreenProportion;
            double right = (ParentWall.TotalWidth - viewModel.X1 - 1) * ParentWall.ScreenProportion;
            double bottom = (ParentWall.TotalHeight - viewModel.Y1 - 1) * ParentWall.ScreenProportion;
            this.Margin = new Thickness(left, top, right, bottom);
        }

        /// <summary>
        /// Rebuilds the ChannelName caption, prefixed with the signal label from application
        /// resources. The resource is looked up on each call, so calling again picks up whichever
        /// dictionary is loaded then. The channel text starts as ShowChannelID and is replaced only
        /// when ChannelID is a key in AthenaIIData.SignalInfoList.
        /// </summary>
        public void ManualChangeLaguage()
        {
            string channelID = viewModel.ShowChannelID.ToString();
            if (AthenaIIData.SignalInfoList.ContainsKey(this.viewModel.ChannelID))
            {
                SignalInfo signal = AthenaIIData.SignalInfoList[this.viewModel.ChannelID];
                string name = string.Empty;
                // An unnamed signal gets the label plus a one-based number, so the signal with ID
                // 0 is shown as the label followed by 1.
                if (string.IsNullOrEmpty(signal.Name))
                {
                    name = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_ScreenPage_Signal").ToString(), signal.ID + 1);
                }
                else
                {
                    name = signal.Name;
                }
                //Sub Channel
                if (viewModel.SubChannelID > 0)
                {
                    // For a sub-channel the text becomes name[subName] for the sub whose ID
                    // matches. If no sub matches, the text stays ShowChannelID and the signal name
                    // is not used.
                    foreach (var subsig in signal.Subs)
                    {
                        if (subsig.ID == viewModel.SubChannelID)
                        {
                            channelID = string.Format("{0}[{1}]", name, subsig.Name);
                            break;
                        }
                    }
                }
                else
                {
                    channelID = name;
                }
            }
            // The same resource label is put in front once more, separated by a colon, so the
            // caption reads label:channel text.
            viewModel.ChannelName = string.Format("{0}:{1}", Application.Current.FindResource("ScreenManager_ScreenPage_Signal").ToString(), channelID);
        }

        /// <summary>
        /// Copies a preview frame into the bound WriteableBitmap when the frame belongs to this
        /// window's channel; frames for other channels are ignored. With preview off the image is
        /// cleared instead, whatever the channel. Any exception is logged and not rethrown.
        /// </summary>
        public void UpdateWindowImage(int channelID, BitmapFrame frame)
        {
            try
            {
                if (!AthenaIIService.IsPreview)
                {
                    this.viewModel.ImageData = null;
                    return;
                }
                if (viewModel.ChannelID == channelID)
                {
                    double dpiX = frame.DpiX;
                    double dpiY = frame.DpiY;
                    PixelFormat pixelFormat = frame.Format;
                    BitmapPalette myPalette = frame.Palette;
                    int x = 0;
                    int y = 0;
                    int width = frame.PixelWidth;
                    int height = frame.PixelHeight;
                    // Stride in bytes of one full frame row, e.g. 32 bits per pixel at 1920 pixels
                    // gives 7680. It is kept as the stride of the cropped copy as well, so the
                    // buffer holds rect.Height rows of full-frame width.
                    int pixel = pixelFormat.BitsPerPixel * width / 8;
                    double sourceWidth, sourceHeight;
                    SignalInfo signal;
                    //Sub Channel
                    if (viewModel.SubChannelID > 0 && viewModel.HSize > 0 && viewModel.VSize > 0)
                    {
                        // For a sub-channel with a nonzero crop size, the crop given in
                        // source-signal pixels is scaled to frame pixels by frame size over signal
                        // size. Example: signal HSize 1920, frame width 960, HStart 480 and HSize
                        // 960 give x 240 and width 480. If the signal is unknown or reports a zero
                        // size, that axis keeps the full frame.
                        sourceWidth = 0;
                        sourceHeight = 0;
                        if (AthenaIIData.SignalInfoList.ContainsKey(this.viewModel.ChannelID))
                        {
                            signal = AthenaIIData.SignalInfoList[this.viewModel.ChannelID];
                            sourceWidth = signal.HSize;
                            sourceHeight = signal.VSize;
                        }
                        if (sourceWidth > 0)
                        {
                            x = (int)(viewModel.HStart / sourceWidth * width);
                            width = (int)(viewModel.HSize / sourceWidth * width);
                        }
                        if (sourceHeight > 0)
                        {
                            y = (int)(viewModel.VStart / sourceHeight * height);
                            height = (int)(viewModel.VSize / sourceHeight * height);
                        }
                    }
                    Int32Rect rect = new Int32Rect(x, y, width, height);
                    byte[] pixels = new byte[(int)rect.Height * pixel];
                    frame.CopyPixels(rect, pixels, pixel, 0);
                    // A new bitmap is created only when none exists or its size differs; otherwise
                    // the existing one is rewritten in place, so the binding keeps the same
                    // object.
                    if (viewModel.ImageData == null || viewModel.ImageData.Width != width || viewModel.ImageData.Height != height)
                    {
                        viewModel.ImageData = new WriteableBitmap(width, height, dpiX, dpiY, pixelFormat, myPalette);
                        viewModel.ImageData.WritePixels(new Int32Rect(0, 0, width, height), pixels, pixel, 0);
                    }
                    else
                    {
                        viewModel.ImageData.WritePixels(new Int32Rect(0, 0, width, height), pixels, pixel, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Drops the preview image. Because ImageData is then null, the next matching
        /// UpdateWindowImage call creates a fresh bitmap.
        /// </summary>
        public void ClearWindowImage()
        {
            try
            {
                this.viewModel.ImageData = null;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        #region Event Handler

        /// <summary>
        /// Starts a move of the whole window: it resets the moved flag and snapshots the current
        /// corners for the comparison in DragCompleted.
        /// </summary>
        private void winItemThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            thumb.Cursor = Cursors.Hand;
            IsDragPositon = false;
            TempPositonX0 = viewModel.X0;
            TempPositonX1 = viewModel.X1;
            TempPositonY0 = viewModel.Y0;
            TempPositonY1 = viewModel.Y1;
        }

        /// <summary>
        /// Moves the window while keeping its size. In each branch the edges facing the drag
        /// direction take the delta, are clamped at 0 and are snapped with SelfAdaption. The
        /// opposite margins are then set so that left+right and top+bottom stay as before. If an
        /// opposite margin would go below 0, it is set to 0 and the leading one is recomputed,
        /// which stops the window at the wall edge. The four branches differ only in which edges
        /// lead.
        /// </summary>
        private void winItemThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                IsDragPositon = true;
                Thumb thumb = sender as Thumb;
                if (thumb != null)
                {
                    double right = this.Margin.Right;
                    double left = this.Margin.Left;
                    double top = this.Margin.Top;
                    double bottom = this.Margin.Bottom;

                    // Moving right and down, so right and bottom lead. Example: snap step 100,
                    // Margin.Right 205 and a change of 3 give 202, which is within 4% of 200, so
                    // right becomes 200 and left grows by 5.
                    if (e.HorizontalChange >= 0 && e.VerticalChange >= 0)
                    {
                        right = this.Margin.Right - e.HorizontalChange;
                        bottom = this.Margin.Bottom - e.VerticalChange;
                        // The snap step is half of one screen's drawn width, ActualWidth / (2 *
                        // HorizontalNumber); vertically it is half of one screen's drawn height.
                        right = SelfAdaption(Math.Max(0, right), this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                        bottom = SelfAdaption(Math.Max(0, bottom), this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                        left = this.Margin.Left + this.Margin.Right - right;
                        top = this.Margin.Top + this.Margin.Bottom - bottom;
                        if (top < 0)
                        {
                            top = 0;
                            bottom = this.Margin.Top + this.Margin.Bottom - top;
                        }
                        if (left < 0)
                        {
                            left = 0;
                            right = this.Margin.Left + this.Margin.Right - left;
                        }
                    }
                    else if (e.HorizontalChange < 0 && e.VerticalChange < 0)
                    {
                        // Moving left and up, so left and top lead and the right and bottom
                        // margins take up the difference.
                        left = this.Margin.Left + e.HorizontalChange;
                        top = this.Margin.Top + e.VerticalChange;
                        left = SelfAdaption(Math.Max(0, left), this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                        top = SelfAdaption(Math.Max(0, top), this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                        bottom = this.Margin.Bottom + this.Margin.Top - top;
                        right = this.Margin.Right + this.Margin.Left - left;
                        if (bottom < 0)
                        {
                            bottom = 0;
                            top = this.Margin.Top + this.Margin.Bottom - bottom;
                        }
                        if (right < 0)
                        {
                            right = 0;
                            left = this.Margin.Left + this.Margin.Right - right;
                        }
                    }
                    else if (e.HorizontalChange >= 0 && e.VerticalChange < 0)
                    {
                        // Moving right and up, so right and top lead.
                        right = this.Margin.Right - e.HorizontalChange;
                        top = this.Margin.Top + e.VerticalChange;
                        right = SelfAdaption(Math.Max(0, right), this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                        left = this.Margin.Left + this.Margin.Right - right;
                        top = SelfAdaption(Math.Max(0, top), this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                        bottom = this.Margin.Bottom + this.Margin.Top - top;
                        if (bottom < 0)
                        {
                            bottom = 0;
                            top = this.Margin.Top + this.Margin.Bottom - bottom;
                        }
                        if (left < 0)
                        {
                            left = 0;
                            right = this.Margin.Left + this.Margin.Right - left;
                        }
                    }
                    else if (e.HorizontalChange < 0 && e.VerticalChange >= 0)
                    {
                        // Moving left and down, so left and bottom lead.
                        left = this.Margin.Left + e.HorizontalChange;
                        bottom = this.Margin.Bottom - e.VerticalChange;
                        left = SelfAdaption(Math.Max(0, left), this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                        right = this.Margin.Right + this.Margin.Left - left;
                        bottom = SelfAdaption(Math.Max(0, bottom), this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                        top = this.Margin.Top + this.Margin.Bottom - bottom;
                        if (top < 0)
                        {
                            top = 0;
                            bottom = this.Margin.Top + this.Margin.Bottom - top;
                        }
                        if (right < 0)
                        {
                            right = 0;
                            left = this.Margin.Left + this.Margin.Right - right;
                        }
                    }

                    // UpdatePositionByMargin keeps the viewModel corners in step on every delta,
                    // so DragCompleted can compare them with the snapshot.
                    this.Margin = new Thickness(left, top, right, bottom);
                    this.UpdatePositionByMargin();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Sends a parameter request only if the thumb actually moved and the corners differ from
        /// the snapshot. Such a move also ends the maximized state, so the next double-click
        /// maximizes instead of restoring.
        /// </summary>
        private void winItemThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            thumb.Cursor = Cursors.Arrow;
            if (IsDragPositon)
            {
                if (TempPositonX0 != viewModel.X0 || TempPositonX1 != viewModel.X1 || TempPositonY0 != viewModel.Y0 || TempPositonY1 != viewModel.Y1)
                {
                    IsHasLastPositon = false;
                    ModifyWinInfoParamRequest(); 
                }
            }
        }

        /// <summary>
        /// Toggles between maximized and restored. When a saved position exists, it is written back
        /// and the margin is recomputed with the same formulas as UpdateWindowMargin. Otherwise the
        /// current corners are saved and MaxWindowItem grows the window to the surrounding split
        /// cells. In both cases the resulting corners are then requested.
        /// </summary>
        private void winItemThumb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (IsHasLastPositon)
            {
                IsHasLastPositon = false;
                viewModel.X0 = LastPositonX0;
                viewModel.Y0 = LastPositonY0;
                viewModel.X1 = LastPositonX1;
                viewModel.Y1 = LastPositonY1;
                double left = viewModel.X0 * ParentWall.ScreenProportion;
                double top = viewModel.Y0 * ParentWall.ScreenProportion;
                double right = (ParentWall.TotalWidth - viewModel.X1 - 1) * ParentWall.ScreenProportion;
                double bottom = (ParentWall.TotalHeight - viewModel.Y1 - 1) * ParentWall.ScreenProportion;
                this.Margin = new Thickness(left, top, right, bottom);
            }
            else
            {
                IsHasLastPositon = true;
                LastPositonX0 = viewModel.X0;
                LastPositonX1 = viewModel.X1;
                LastPositonY0 = viewModel.Y0;
                LastPositonY1 = viewModel.Y1;
                this.MaxWindowItem();
            }

            ModifyWinInfoParamRequest(); 
        }

        /// <summary>
        /// Highlights the border only when the dragged data carries a SignalListItem; other drag
        /// data leaves it as it is.
        /// </summary>
        private void winItemThumb_DragEnter(object sender, DragEventArgs e)
        {
            SignalListItem dragItem = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
            if(dragItem!=null)
            {
                this.viewModel.BorderBack = this.viewModel.OverColor;
            }
        }

        /// <summary>
        /// Clears the highlight whatever the dragged data is.
        /// </summary>
        private void winItemThumb_DragLeave(object sender, DragEventArgs e)
        {
            this.viewModel.BorderBack = this.viewModel.ClearColor;
        }

        /// <summary>
        /// Builds a request that places the dropped signal in this window at its current corners.
        /// viewModel itself is not changed here, only later through ModifyWindowSignalResponse.
        /// Exceptions are logged.
        /// </summary>
        private void winItemThumb_Drop(object sender, DragEventArgs e)
        {
            try
            {
                this.viewModel.BorderBack = this.viewModel.ClearColor;
                SignalListItem dragItem = e.Data.GetData(typeof(SignalListItem)) as SignalListItem;
                if (dragItem != null)
                {
                    var channelID = dragItem.ID;
                    // For a sub-channel, the item's ID is the sub's ID and PortID names the parent
                    // signal, which is the key into SignalInfoList. A key that is not in the list
                    // makes the drop do nothing.
                    if (dragItem.IsSubChannel)
                    {
                        channelID = dragItem.PortID;
                    }
                    if (AthenaIIData.SignalInfoList.ContainsKey(channelID))
                    {
                        var signal = AthenaIIData.SignalInfoList[channelID];
                        ScreenWinInfo m = new ScreenWinInfo();
                        // ID 0 is only provisional: ModifyWinInfoSignalRequest overwrites it with
                        // this window's ID before raising the event.
                        m.ID = 0;
                        m.ScreenID = ParentWall.ID;
                        m.X0 = viewModel.X0;
                        m.Y0 = viewModel.Y0;
                        m.X1 = viewModel.X1;
                        m.Y1 = viewModel.Y1;
                        m.SourceInfo.ID = signal.ID;
                        if (!dragItem.IsSubChannel)
                        {
                            m.SourceInfo.SubID = 0;
                            m.SourceInfo.HStart = signal.HStart;
                            m.SourceInfo.HSize = signal.HSize;
                            m.SourceInfo.VStart = signal.VStart;
                            m.SourceInfo.VSize = signal.VSize;
                        }
                        else
                        {
                            // SubID is set before the search, so it still carries the dragged ID
                            // if no sub matches. In that case the crop fields keep their defaults.
                            m.SourceInfo.SubID = dragItem.ID;
                            //sub channel
                            foreach (var sub in signal.Subs)
                            {
                                if (sub.ID == dragItem.ID)
                                {
                                    m.SourceInfo.SubID = sub.ID;
                                    m.SourceInfo.HStart = sub.HStart;
                                    m.SourceInfo.HSize = sub.HSize;
                                    m.SourceInfo.VStart = sub.VStart;
                                    m.SourceInfo.VSize = sub.VSize;
                                    break;
                                }
                            }
                        }
                        ModifyWinInfoSignalRequest(m);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Tag numbers the eight resize handles clockwise from the left edge: 1 left, 2 top-left, 3
        /// top, 4 top-right, 5 right, 6 bottom-right, 7 bottom, 8 bottom-left. Each gets the
        /// matching resize cursor, other numbers leave the cursor unchanged, and a Tag that does
        /// not convert to a number is logged.
        /// </summary>
        private void thumbSlide_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Thumb thumb = sender as Thumb;
                if (thumb != null)
                {
                    int tag = Convert.ToInt32(thumb.Tag);
                    switch (tag)
                    {
                        case 1:
                            thumb.Cursor = Cursors.SizeWE;
                            break;
                        case 2:
                            thumb.Cursor = Cursors.SizeNWSE;
                            break;
                        case 3:
                            thumb.Cursor = Cursors.SizeNS;
                            break;
                        case 4:
                            thumb.Cursor = Cursors.SizeNESW;
                            break;
                        case 5:
                            thumb.Cursor = Cursors.SizeWE;
                            break;
                        case 6:
                            thumb.Cursor = Cursors.SizeNWSE;
                            break;
                        case 7:
                            thumb.Cursor = Cursors.SizeNS;
                            break;
                        case 8:
                            thumb.Cursor = Cursors.SizeNESW;
                            break;
                        default: break;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Resizes by moving only the margins named by the handle's Tag. A margin moves only if its
        /// new value is not negative and still leaves at least WinWidthMinValue or
        /// WinHeightMinValue up to the opposite margin; otherwise it keeps its value for this
        /// delta. Accepted values are snapped to half-screen steps with SelfAdaption, and the
        /// corners are then written back to viewModel.
        /// </summary>
        private void thumbSlide_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                Thumb thumb = sender as Thumb;
                if (thumb != null)
                {
                    double right = this.Margin.Right;
                    double left = this.Margin.Left;
                    double top = this.Margin.Top;
                    double bottom = this.Margin.Bottom;
                    int tag = Convert.ToInt32(thumb.Tag);
                    switch (tag)
                    {
                        case 1:
                            thumb.Cursor = Cursors.SizeWE;
                            // Example: ActualWidth 800, Margin.Right 300, Margin.Left 400 and a
                            // change of 50 give 450, which is more than 800 - 300 - 80 = 420, so
                            // left stays 400 for this delta.
                            if ((this.Margin.Left + e.HorizontalChange) >= 0 && (this.Margin.Left + e.HorizontalChange) <= (ParentWall.ActualWidth - this.Margin.Right - WinWidthMinValue))
                                left = SelfAdaption(this.Margin.Left + e.HorizontalChange, this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                            break;
                        case 2:
                            thumb.Cursor = Cursors.SizeNWSE;
                            if ((this.Margin.Top + e.VerticalChange) >= 0 && (this.Margin.Top + e.VerticalChange) <= (ParentWall.ActualHeight - this.Margin.Bottom - WinHeightMinValue))
                                top = SelfAdaption(this.Margin.Top + e.VerticalChange, this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                            if ((this.Margin.Left + e.HorizontalChange) >= 0 && (this.Margin.Left + e.HorizontalChange) <= (ParentWall.ActualWidth - this.Margin.Right - WinWidthMinValue))
                                left = SelfAdaption(this.Margin.Left + e.HorizontalChange, this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                            break;
                        case 3:
                            thumb.Cursor = Cursors.SizeNS;
                            if ((this.Margin.Top + e.VerticalChange) >= 0 && (this.Margin.Top + e.VerticalChange) <= (ParentWall.ActualHeight - this.Margin.Bottom - WinHeightMinValue))
                                top = SelfAdaption(this.Margin.Top + e.VerticalChange, this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                            break;
                        case 4:
                            thumb.Cursor = Cursors.SizeNESW;
                            if ((this.Margin.Top + e.VerticalChange) >= 0 && (this.Margin.Top + e.VerticalChange) <= (ParentWall.ActualHeight - this.Margin.Bottom - WinHeightMinValue))
                                top = SelfAdaption(this.Margin.Top + e.VerticalChange, this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                            // Right and bottom margins shrink when the pointer moves right or
                            // down, which is why the change is subtracted for them.
                            if ((this.Margin.Right - e.HorizontalChange) >= 0 && (this.Margin.Right - e.HorizontalChange) <= (ParentWall.ActualWidth - this.Margin.Left - WinWidthMinValue))
                                right = SelfAdaption(this.Margin.Right - e.HorizontalChange, this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                            break;
                        case 5:
                            thumb.Cursor = Cursors.SizeWE;
                            if ((this.Margin.Right - e.HorizontalChange) >= 0 && (this.Margin.Right - e.HorizontalChange) < (ParentWall.ActualWidth - this.Margin.Left - WinWidthMinValue))
                                right = SelfAdaption(this.Margin.Right - e.HorizontalChange, this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                            break;
                        case 6:
                            thumb.Cursor = Cursors.SizeNWSE;
                            if ((this.Margin.Right - e.HorizontalChange) >= 0 && (this.Margin.Right - e.HorizontalChange) <= (ParentWall.ActualWidth - this.Margin.Left - WinWidthMinValue))
                                right = SelfAdaption(this.Margin.Right - e.HorizontalChange, this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                            if ((this.Margin.Bottom - e.VerticalChange) >= 0 && (this.Margin.Bottom - e.VerticalChange) <= (ParentWall.ActualHeight - this.Margin.Top - WinHeightMinValue))
                                bottom = SelfAdaption(this.Margin.Bottom - e.VerticalChange, this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                            break;
                        case 7:
                            thumb.Cursor = Cursors.SizeNS;
                            if ((this.Margin.Bottom - e.VerticalChange) >= 0 && (this.Margin.Bottom - e.VerticalChange) <= (ParentWall.ActualHeight - this.Margin.Top - WinHeightMinValue))
                                bottom = SelfAdaption(this.Margin.Bottom - e.VerticalChange, this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                            break;
                        case 8:
                            thumb.Cursor = Cursors.SizeNESW;
                            if ((this.Margin.Left + e.HorizontalChange) >= 0 && (this.Margin.Left + e.HorizontalChange) <= (ParentWall.ActualWidth - this.Margin.Right - WinWidthMinValue))
                                left = SelfAdaption(this.Margin.Left + e.HorizontalChange, this.ParentWall.ActualWidth / (2 * this.ParentWall.HorizontalNumber));
                            if ((this.Margin.Bottom - e.VerticalChange) >= 0 && (this.Margin.Bottom - e.VerticalChange) <= (ParentWall.ActualHeight - this.Margin.Top - WinHeightMinValue))
                                bottom = SelfAdaption(this.Margin.Bottom - e.VerticalChange, this.ParentWall.ActualHeight / (2 * this.ParentWall.VerticalNumber));
                            break;
                        default: break;
                    }
                    this.Margin = new Thickness(left, top, right, bottom);
                    this.UpdatePositionByMargin();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Unlike a move, a resize sends its request on every completion without comparing corners,
        /// and it also ends the maximized state.
        /// </summary>
        private void thumbSlide_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            this.IsHasLastPositon = false;
            this.ModifyWinInfoParamRequest();
        }

        #endregion

        #region Control Handler
        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.CloseWindowRequest();
        }

        /// <summary>
        /// Layer changes are only forwarded as a command string together with the window ID;
        /// nothing in this class changes ZIndex.
        /// </summary>
        private void menu_top_Click(object sender, RoutedEventArgs e)
        {
            this.ModifyWinZIndexLayerRequest("top");
        }

        private void menu_bottom_Click(object sender, RoutedEventArgs e)
        {
            this.ModifyWinZIndexLayerRequest("bottom");
        }

        private void menu_up_Click(object sender, RoutedEventArgs e)
        {
            this.ModifyWinZIndexLayerRequest("up");
        }

        private void menu_down_Click(object sender, RoutedEventArgs e)
        {
            this.ModifyWinZIndexLayerRequest("down");
        }

        /// <summary>
        /// Opens a modal color and width picker seeded with the current border; the border brush is
        /// read as a SolidColorBrush. On OK it updates colour, width and the scaled border width,
        /// which is at least 1 when nonzero as in the constructor, and then sends a request. Cancel
        /// changes nothing.
        /// </summary>
        private void menu_border_Click(object sender, RoutedEventArgs e)
        {
            WinItemColorPickerDialog colorPicker = new WinItemColorPickerDialog();
            colorPicker.ShowInTaskbar = false;
            colorPicker.Owner = Application.Current.MainWindow;
            colorPicker.InitialColor = (ScreenWinItemBorder.BorderBrush as System.Windows.Media.SolidColorBrush).Color;
            colorPicker.SelectedBorderWidth = this.viewModel.BWidth;
            if (colorPicker.ShowDialog() == true)
            {
                // The picked colour is passed in its string form to ColorHelper.ConvertFromString
                // to produce the BColor value.
                string color = colorPicker.SelectedColor.ToString();
                this.viewModel.BColor = ColorHelper.ConvertFromString(color);
                this.viewModel.BWidth = colorPicker.SelectedBorderWidth;
                if (viewModel.BWidth != 0)
                {
                    viewModel.BorderWidth = Math.Max((viewModel.BWidth * ParentWall.ScreenProportion), 1);
                }
                else
                {
                    viewModel.BorderWidth = 0;
                }
                colorPicker.Close();
                this.ModifyWinInfoParamRequest();
            }
        }

        /// <summary>
        /// Opens the parameter dialog on the live viewModel. The largest allowed corners passed to
        /// it are HorizontalNumber * HorizontalPixel - 1 and VerticalNumber * VerticalPixel - 1,
        /// which leave out any gaps. On OK the dialog's values are copied back, SubChannelID not
        /// among them, then the margin is recomputed, the maximized state ends and a request is
        /// sent.
        /// </summary>
        private void menu_position_Click(object sender, RoutedEventArgs e)
        {
            ScreenPage_WinParamDialog dialog = new ScreenPage_WinParamDialog(viewModel, this.ParentWall.HorizontalNumber * this.ParentWall.HorizontalPixel - 1, this.ParentWall.VerticalNumber * this.ParentWall.VerticalPixel - 1);
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();
            if (dialog.DialogResult == true)
            {
                viewModel.X0 = dialog.viewModel.X0;
                viewModel.X1 = dialog.viewModel.X1;
                viewModel.Y0 = dialog.viewModel.Y0;
                viewModel.Y1 = dialog.viewModel.Y1;
                viewModel.BWidth = dialog.viewModel.BWidth;
                viewModel.BColor = dialog.viewModel.BColor;
                viewModel.ChannelID = dialog.viewModel.ChannelID;
                viewModel.VStart = dialog.viewModel.VStart;
                viewModel.VSize = dialog.viewModel.VSize;
                viewModel.HStart = dialog.viewModel.HStart;
                viewModel.HSize = dialog.viewModel.HSize;
                viewModel.URL = dialog.viewModel.URL;
                if (viewModel.BWidth != 0)
                {
                    viewModel.BorderWidth = Math.Max((viewModel.BWidth * ParentWall.ScreenProportion), 1);
                }
                else
                {
                    viewModel.BorderWidth = 0;
                }
                dialog.Close();

                this.UpdateWindowMargin();
                IsHasLastPositon = false;
                ModifyWinInfoParamRequest();
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Inverse of UpdateWindowMargin, scaling by TotalWidth / ActualWidth. The 0.00001 added
        /// before Math.Floor absorbs rounding, so 959.9999999 gives 960 and not 959, and X1/Y1 take
        /// one off so they name the last covered pixel. Example: TotalWidth 3840, ActualWidth 800,
        /// Margin.Left 200 and Margin.Right 0 give X0 960 and X1 3839.
        /// </summary>
        private void UpdatePositionByMargin()
        {
            viewModel.X0 = Math.Floor(this.Margin.Left * (ParentWall.TotalWidth / ParentWall.ActualWidth) + 0.00001);
            viewModel.Y0 = Math.Floor(this.Margin.Top * (ParentWall.TotalHeight / ParentWall.ActualHeight) + 0.00001);
            viewModel.X1 = Math.Floor((ParentWall.ActualWidth - this.Margin.Right) * ParentWall.TotalWidth / ParentWall.ActualWidth + 0.00001) - 1;
            viewModel.Y1 = Math.Floor((ParentWall.ActualHeight - this.Margin.Bottom) * ParentWall.TotalHeight / ParentWall.ActualHeight + 0.00001) - 1;
        }

        /// <summary>
        /// Snaps data1 to a multiple of data2 when it lies within 4% of one and leaves it unchanged
        /// otherwise. With data2 100, 203 becomes 200, 297 becomes 300 and 250 stays 250. The
        /// callers here pass data1 only after checking or clamping it to be at least 0.
        /// </summary>
        private double SelfAdaption(double data1, double data2)
        {
            if (data1 % data2 / data2 < 0.04)
            {
                data1 = Math.Floor(data1 / data2) * data2;
            }
            else if (data1 % data2 / data2 > 0.96)
            {
                data1 = Math.Ceiling(data1 / data2) * data2;
            }
            return data1;
        }

        /// <summary>
        /// Grows the window outward so that each edge lands on a boundary of the split cells,
        /// SplitCount per screen, each HorizontalPixel / SplitCount by VerticalPixel / SplitCount
        /// wall pixels; then it rebuilds the margin. Each axis is handled on its own. With a gap
        /// between screens, the screen and cell holding each edge are searched; with no gap, the
        /// wall is cut into equal cells and the margins are counted in whole cells. Exceptions are
        /// logged, and the margin is only rewritten at the end.
        /// </summary>
        private void MaxWindowItem()
        {
            try
            {
                double count = ParentWall.SplitCount;
                double everywidth = ParentWall.HorizontalPixel / count;
                double everyheight = ParentWall.VerticalPixel / count;

                if (ParentWall.HorizontalGap > 0)
                {
                    // Wall x of the left edge. Screen i starts at i * (HorizontalPixel +
                    // HorizontalGap), and X0 becomes the start of the cell that holds this x.
                    // Example: HorizontalPixel 1920, gap 10 and SplitCount 2 give cells 960 wide;
                    // left 2000 lies in screen 1, which starts at 1930, and in that screen's first
                    // cell, so X0 is 1930.
                    double left = this.Margin.Left / ParentWall.ScreenProportion;
                    for (int i = 0; i < ParentWall.HorizontalNumber; i++)
                    {
                        if (left >= i * (ParentWall.HorizontalPixel + ParentWall.HorizontalGap) && left < (i + 1) * (ParentWall.HorizontalPixel + ParentWall.HorizontalGap))
                        {
                            double tempX0 = (i * (ParentWall.HorizontalPixel + ParentWall.HorizontalGap));
                            bool isnot = false;
                            for (int j = 0; j < count; j++)
                            {
                                if (left >= tempX0 + everywidth * j && left < tempX0 + everywidth * (j + 1))
                                {
                                    isnot = true;
                                    viewModel.X0 = tempX0 + everywidth * j;
                                    break;
                                }
                            }
                            if (isnot)
                            {
                                break;
                            }
                            // The left edge falls in the gap after screen i's cells, so X0 is set
                            // to the end of that screen's pixels, where the gap begins.
                            viewModel.X0 = tempX0 + everywidth * count;
                            break;
                        }
                    }

                    // Wall x of the right edge's last pixel. X1 becomes the last pixel of the cell
                    // that holds it; with the figures above, 3000 lies in screen 1's second cell
                    // (2890 to 3849), so X1 is 3849.
                    double right = ParentWall.TotalWidth - this.Margin.Right / ParentWall.ScreenProportion - 1;
                    for (int i = 0; i < ParentWall.HorizontalNumber; i++)
                    {
                        double templastwidth = i * ParentWall.HorizontalPixel;
                        if (i > 1)
                        {
                            templastwidth += (i - 1) * ParentWall.HorizontalGap;
                        }
                        if (right >= templastwidth && right < (i + 1) * (ParentWall.HorizontalPixel + ParentWall.HorizontalGap))
                        {
                            double tempX1 = i * (ParentWall.HorizontalPixel + ParentWall.HorizontalGap);
                            bool isnot = false;
                            for (int j = 0; j < count; j++)
                            {
                                if (right >= tempX1 + everywidth * j && right < tempX1 + everywidth * (j + 1))
                                {
                                    isnot = true;
                                    viewModel.X1 = tempX1 + everywidth * (j + 1) - 1;
                                    break;
                                }
                            }
                            if (isnot)
                            {
                                break;
                            }
                            // The right edge falls in the gap, so X1 becomes the last pixel before
                            // the next screen starts.
                            viewModel.X1 = tempX1 + everywidth * count + ParentWall.HorizontalGap - 1;
                            break;
                        }
                    }
                }
                else
                {
                    // No gap: the wall has split cells, each everywidth pixels wide and
                    // ActualWidth / split units wide on screen. Each margin is counted in whole
                    // cells, rounded down, which moves that edge outward to a cell boundary.
                    // Example: 2 screens, SplitCount 2, HorizontalPixel 1920 and ActualWidth 800
                    // give cells of 200 units; Margin.Left 250 counts 1 cell, so X0 is 960, and
                    // Margin.Right 130 counts 0 cells, so X1 is 3839.
                    double split = ParentWall.HorizontalNumber * ParentWall.SplitCount;
                    double eachSpan = ParentWall.ActualWidth / split;
                    int left = Math.Max(0, Convert.ToInt32(Math.Floor(this.Margin.Left / eachSpan + 0.000001)));
                    int right = Math.Max(0, Convert.ToInt32(Math.Floor(this.Margin.Right / eachSpan + 0.000001)));
                    viewModel.X0 = Math.Round(left * everywidth, 2);
                    viewModel.X1 = Math.Round((split - right) * everywidth - 1, 2);
                }

                // The vertical axis goes through the same steps using VerticalPixel, VerticalGap
                // and everyheight.
                if (ParentWall.VerticalGap > 0)
                {
                    double top = this.Margin.Top / ParentWall.ScreenProportion;
                    for (int i = 0; i < ParentWall.VerticalNumber; i++)
                    {
                        if (top >= i * (ParentWall.VerticalPixel + ParentWall.VerticalGap) && top < (i + 1) * (ParentWall.VerticalPixel + ParentWall.VerticalGap))
                        {
                            double tempY0 = (i * (ParentWall.VerticalPixel + ParentWall.VerticalGap));
                            bool isnot = false;
                            for (int j = 0; j < count; j++)
                            {
                                if (top >= tempY0 + everyheight * j && top < tempY0 + everyheight * (j + 1))
                                {
                                    isnot = true;
                                    viewModel.Y0 = tempY0 + everyheight * j;
                                    break;
                                }
                            }
                            if (isnot)
                            {
                                break;
                            }
                            viewModel.Y0 = tempY0 + everyheight * count;
                            break;
                        }
                    }

                    double bottom = ParentWall.TotalHeight - this.Margin.Bottom / ParentWall.ScreenProportion - 1;
                    for (int i = 0; i < ParentWall.VerticalNumber; i++)
                    {
                        double templastheight = i * ParentWall.VerticalPixel;
                        if (i > 1)
                        {
                            templastheight += (i - 1) * ParentWall.VerticalGap;
                        }
                        if (bottom >= templastheight && bottom < (i + 1) * (ParentWall.VerticalPixel + ParentWall.VerticalGap))
                        {
                            double tempY1 = i * (ParentWall.VerticalPixel + ParentWall.VerticalGap);
                            bool isnot = false;
                            for (int j = 0; j < count; j++)
                            {
                                if (bottom >= tempY1 + everyheight * j && bottom < tempY1 + everyheight * (j + 1))
                                {
                                    isnot = true;
                                    viewModel.Y1 = tempY1 + everyheight * (j + 1) - 1;
                                    break;
                                }
                            }
                            if (isnot)
                            {
                                break;
                            }
                            viewModel.Y1 = tempY1 + everyheight * count + ParentWall.VerticalGap - 1;
                            break;
                        }
                    }
                }
                else
                {
                    double split = ParentWall.VerticalNumber * ParentWall.SplitCount;
                    double eachSpan = ParentWall.ActualHeight / split;
                    int top = Math.Max(0, Convert.ToInt32(Math.Floor(this.Margin.Top / eachSpan + 0.000001)));
                    int bottom = Math.Max(0, Convert.ToInt32(Math.Floor(this.Margin.Bottom / eachSpan + 0.000001)));
                    viewModel.Y0 = Math.Round(top * everyheight, 2);
                    viewModel.Y1 = Math.Round((split - bottom) * everyheight - 1, 2);
                }

                // The margin is rebuilt from the snapped corners with the same formulas as
                // UpdateWindowMargin.
                double left2 = viewModel.X0 * ParentWall.ScreenProportion;
                double top2 = viewModel.Y0 * ParentWall.ScreenProportion;
                double right2 = (ParentWall.TotalWidth - viewModel.X1 - 1) * ParentWall.ScreenProportion;
                double bottom2 = (ParentWall.TotalHeight - viewModel.Y1 - 1) * ParentWall.ScreenProportion;
                this.Margin = new Thickness(left2, top2, right2, bottom2);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Applies parameters given from outside to both models at once, so they also become the
        /// new confirmed baseline, then recomputes the border width and the margin. ID, ScreenID
        /// and AthenaID are kept as they are.
        /// </summary>
        public void UpdateWindowParam(ScreenWinInfo winInfo)
        {
            //保存原始数据
            viewModel.X0 = validateViewModel.X0 = winInfo.X0;
            viewModel.X1 = validateViewModel.X1 = winInfo.X1;
            viewModel.Y0 = validateViewModel.Y0 = winInfo.Y0;
            viewModel.Y1 = validateViewModel.Y1 = winInfo.Y1;
            viewModel.SubChannelID = validateViewModel.SubChannelID = winInfo.SourceInfo.SubID;
            viewModel.ChannelID = validateViewModel.ChannelID = winInfo.SourceInfo.ID;
            viewModel.HStart = validateViewModel.HStart = winInfo.SourceInfo.HStart;
            viewModel.HSize = validateViewModel.HSize = winInfo.SourceInfo.HSize;
            viewModel.VStart = validateViewModel.VStart = winInfo.SourceInfo.VStart;
            viewModel.VSize = validateViewModel.VSize = winInfo.SourceInfo.VSize;
            viewModel.URL = validateViewModel.URL = winInfo.SourceInfo.URL;
            viewModel.BColor = validateViewModel.BColor = winInfo.BColor;
            viewModel.BWidth = validateViewModel.BWidth = winInfo.BWidth;
            if (viewModel.BWidth != 0)
            {
                viewModel.BorderWidth = Math.Max((viewModel.BWidth * ParentWall.ScreenProportion), 1);
            }
            else
            {
                viewModel.BorderWidth = 0;
            }

            //Window大小(Margin)
            this.UpdateWindowMargin();
        }
        #endregion

        #region Communication with Core

        /// <summary>
        /// Snapshots viewModel into a new ScreenWinInfo and raises the parameter event; nothing is
        /// sent when no handler is attached. validateViewModel is left alone until
        /// ModifyWindowParamResponse.
        /// </summary>
        private void ModifyWinInfoParamRequest()
        {
            if (this.ModifyWindowItemParameterEvent != null)
            {
                ScreenWinInfo winInfo = new ScreenWinInfo();
                winInfo.ID = viewModel.ID;
                winInfo.AthenaID = viewModel.AthenaID;
                winInfo.ScreenID = viewModel.ScreenID;
                winInfo.X0 = viewModel.X0;
                winInfo.X1 = viewModel.X1;
                winInfo.Y0 = viewModel.Y0;
                winInfo.Y1 = viewModel.Y1;
                winInfo.SourceInfo.ID = viewModel.ChannelID;
                winInfo.SourceInfo.SubID = viewModel.SubChannelID;
                winInfo.SourceInfo.HStart = viewModel.HStart;
                winInfo.SourceInfo.HSize = viewModel.HSize;
                winInfo.SourceInfo.VStart = viewModel.VStart;
                winInfo.SourceInfo.VSize = viewModel.VSize;
                winInfo.SourceInfo.URL = viewModel.URL;
                winInfo.BColor = viewModel.BColor;
                winInfo.BWidth = viewModel.BWidth;
                if (this.ModifyWindowItemParameterEvent != null)
                {
                    this.ModifyWindowItemParameterEvent(winInfo);
                }
            }
        }

        /// <summary>
        /// Stamps this window's ID onto a request built by the drop handler and raises the signal
        /// event. A null winInfo or a missing handler sends nothing.
        /// </summary>
        private void ModifyWinInfoSignalRequest(ScreenWinInfo winInfo)
        {
            if (this.ModifyWindowItemSignalEvent != null && winInfo != null)
            {
                winInfo.ID = viewModel.ID;

                if (this.ModifyWindowItemSignalEvent != null)
                {
                    this.ModifyWindowItemSignalEvent(winInfo);
                }
            }
        }

        /// <summary>
        /// Forwards the layer command with this window's ID; without a handler nothing happens.
        /// </summary>
        private void ModifyWinZIndexLayerRequest(string indexCmd)
        {
            if (this.ModifyWindowItemZIndexEvent != null)
            {
                this.ModifyWindowItemZIndexEvent(viewModel.ID, indexCmd);
            }
        }

        /// <summary>
        /// Only asks the owner to close the window; this control does not remove itself.
        /// </summary>
        private void CloseWindowRequest()
        {
            if (this.CloseWindowItemEvent != null)
            {
                this.CloseWindowItemEvent(viewModel.ID);
            }
        }

        /// <summary>
        /// Outcome of a parameter request. On success the confirmed copy takes the returned values,
        /// while viewModel keeps its own values and only its border width is recomputed. On failure
        /// viewModel is rolled back to the confirmed copy, corners and margin included, which
        /// undoes the drag, resize or dialog edit on screen.
        /// </summary>
        public void ModifyWindowParamResponse(bool isSuccess, ScreenWinInfo winInfo)
        {
            if (isSuccess)
            {
                validateViewModel.X0 = winInfo.X0;
                validateViewModel.X1 = winInfo.X1;
                validateViewModel.Y0 = winInfo.Y0;
                validateViewModel.Y1 = winInfo.Y1;
                validateViewModel.SubChannelID = winInfo.SourceInfo.SubID;
                validateViewModel.ChannelID = winInfo.SourceInfo.ID;
                validateViewModel.HStart = winInfo.SourceInfo.HStart;
                validateViewModel.HSize = winInfo.SourceInfo.HSize;
                validateViewModel.VStart = winInfo.SourceInfo.VStart;
                validateViewModel.VSize = winInfo.SourceInfo.VSize;
                validateViewModel.URL = winInfo.SourceInfo.URL;
                validateViewModel.BColor = winInfo.BColor;
                validateViewModel.BWidth = winInfo.BWidth;
                if (viewModel.BWidth != 0)
                {
                    viewModel.BorderWidth = Math.Max((viewModel.BWidth * ParentWall.ScreenProportion), 1);
                }
                else
                {
                    viewModel.BorderWidth = 0;
                }
            }
            else
            {
                viewModel.X0 = validateViewModel.X0;
                viewModel.X1 = validateViewModel.X1;
                viewModel.Y0 = validateViewModel.Y0;
                viewModel.Y1 = validateViewModel.Y1;
                viewModel.SubChannelID = validateViewModel.SubChannelID;
                viewModel.ChannelID = validateViewModel.ChannelID;
                viewModel.HStart = validateViewModel.HStart;
                viewModel.HSize = validateViewModel.HSize;
                viewModel.VStart = validateViewModel.VStart;
                viewModel.VSize = validateViewModel.VSize;
                viewModel.URL = validateViewModel.URL;
                viewModel.BColor = validateViewModel.BColor;
                viewModel.BWidth = validateViewModel.BWidth;
                if (viewModel.BWidth != 0)
                {
                    viewModel.BorderWidth = Math.Max((viewModel.BWidth * ParentWall.ScreenProportion), 1);
                }
                else
                {
                    viewModel.BorderWidth = 0;
                }
                this.UpdateWindowMargin();
            }
        }

        /// <summary>
        /// Outcome of a signal request. On success the source fields of both models take the
        /// returned values; on failure the source fields of viewModel are reset from the confirmed
        /// copy. Position, border and margin stay as they are in both cases.
        /// </summary>
        public void ModifyWindowSignalResponse(bool isSuccess, ScreenWinInfo winInfo)
        {
            if (isSuccess)
            {
                viewModel.SubChannelID = validateViewModel.SubChannelID = winInfo.SourceInfo.SubID;
                viewModel.ChannelID = validateViewModel.ChannelID = winInfo.SourceInfo.ID;
                viewModel.HStart = validateViewModel.HStart = winInfo.SourceInfo.HStart;
                viewModel.HSize = validateViewModel.HSize = winInfo.SourceInfo.HSize;
                viewModel.VStart = validateViewModel.VStart = winInfo.SourceInfo.VStart;
                viewModel.VSize = validateViewModel.VSize = winInfo.SourceInfo.VSize;
                viewModel.URL = validateViewModel.URL = winInfo.SourceInfo.URL;
            }
            else
            {
                viewModel.SubChannelID = validateViewModel.SubChannelID;
                viewModel.ChannelID = validateViewModel.ChannelID;
                viewModel.HStart = validateViewModel.HStart;
                viewModel.HSize = validateViewModel.HSize;
                viewModel.VStart = validateViewModel.VStart;
                viewModel.VSize = validateViewModel.VSize;
                viewModel.URL = validateViewModel.URL;
            }
        }

        #endregion
    }
}
