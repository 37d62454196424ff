/*
 * Places one signal window on a scaled video-wall canvas and lets the user move it, resize it,
 * maximize it or edit it in a dialog, with the window's outer Margin inside the parent wall
 * standing for its wall-pixel rectangle X0..X1, Y0..Y1. UpdateWindowMargin turns pixel coordinates
 * into a Margin, while drag and resize handlers edit the Margin directly and, on completion,
 * UpdatePositionByMargin turns it back into pixels before ModifyWinInfoParamRequest raises the
 * change. Two view models are kept: viewModel holds what is shown and edited, and
 * validateViewModel holds the last state the outside confirmed. ModifyWindowParamResponse must be
 * called after each request, because it either accepts the new values or copies the confirmed ones
 * back and redraws.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// ScreenWindowSignalItem.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenWindowSignalItem : UserControl
    {
        /// <summary>
        /// Supplies every geometry value used here: per-screen pixel size, screen counts, total
        /// wall size, rendered size and the pixel-to-display ScreenProportion.
        /// </summary>
        private ScreenWallSignal ParentWall = null;
        /// <summary>
        /// Read only by MaxWindowItem; menu_position_Click reads IsSingleMode from ParentWall
        /// instead.
        /// </summary>
        private bool IsSingleMode = false;
        /// <summary>
        /// Decides whether the FirstGrid limits are computed and applied to left and top edges.
        /// </summary>
        private bool IsLowLayer = false;

        /// <summary>
        /// Public copy of winInfo.SlotID kept outside the view models.
        /// </summary>
        public int SlotID = -1;

        /// <summary>
        /// Display-unit margin limits from UpdateWindowMargin; they keep moves and resizes inside
        /// the screen cell that held X0/Y0 when the margins were last computed.
        /// </summary>
        private double MinMarginLeft = 0.0;
        private double MinMarginRight = 0.0;
        private double MinMarginTop = 0.0;
        private double MinMarginBottom = 0.0;

        /// <summary>
        /// Set only for a low-layer window; otherwise they stay 0, so the FirstGrid clamp in
        /// resizing never bites.
        /// </summary>
        private double FirstGridXPosition = 0.0;
        private double FirstGridYPosition = 0.0;
        private double FirstGridXMargin = 0.0;
        private double FirstGridYMargin = 0.0;

        /// <summary>
        /// Wall-pixel forms of the limits; MinLeft/MinTop are the start of the cell holding X0/Y0,
        /// MinRight/MinBottom the pixel size of the cells after it.
        /// </summary>
        private double MinLeft = 0.0;
        private double MinRight = 0.0;
        private double MinTop = 0.0;
        private double MinBottom = 0.0;

        /// <summary>
        /// Pixel end of the cell holding X0/Y0, used only to cap X1/Y1 when MaxWindowItem runs in
        /// single mode.
        /// </summary>
        private double MaxBottom = 0.0;
        private double MaxRight = 0.0;

        /// <summary>
        /// Smallest window size a resize handle may leave, measured in display units of the canvas,
        /// not wall pixels.
        /// </summary>
        private const int WinWidthMinValue = 40;
        private const int WinHeightMinValue = 20;

        /// <summary>
        /// Set by the first DragDelta and reset in DragStarted, so a press-and-release on the move
        /// thumb without motion sends no update.
        /// </summary>
        private bool IsDragPositon = false;

        /// <summary>
        /// Bound as DataContext; holds the values being shown and edited before the outside
        /// confirms them.
        /// </summary>
        private ScreenWindowSignalItemViewModel viewModel = new ScreenWindowSignalItemViewModel();
        /// <summary>
        /// Rollback copy of the last confirmed values; GetZIndex reads it, and a failed response
        /// restores viewModel from it.
        /// </summary>
        private ScreenWindowSignalItemViewModel validateViewModel = new ScreenWindowSignalItemViewModel();
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ScreenWindowSignalItem(ScreenWallSignal parentWall, InputCardWinInfo winInfo,
            bool isSingleMode, bool isLowLayer)
        {
            this.ParentWall = parentWall;
            this.IsSingleMode = isSingleMode;
            this.IsLowLayer = isLowLayer;

            InitializeComponent();
            // Bindings in the XAML resolve against viewModel, so later assignments to its
            // properties are what the user sees.
            this.DataContext = viewModel;

            this.SlotID = winInfo.SlotID;

            // Every value is written into both models so that a failure response before any
            // success can still restore the starting state.
            this.validateViewModel.IsLowLayer = this.viewModel.IsLowLayer = isLowLayer;
            this.validateViewModel.SlotID = this.viewModel.SlotID = winInfo.SlotID;
            this.validateViewModel.AthenaID = this.viewModel.AthenaID = winInfo.AthenaID;
            this.validateViewModel.ID = this.viewModel.ID = winInfo.ID;
            this.validateViewModel.X0 = this.viewModel.X0 = winInfo.X0;
            this.validateViewModel.X1 = this.viewModel.X1 = winInfo.X1;
            this.validateViewModel.Y0 = this.viewModel.Y0 = winInfo.Y0;
            this.validateViewModel.Y1 = this.viewModel.Y1 = winInfo.Y1;
            this.validateViewModel.ZIndex = this.viewModel.ZIndex = winInfo.ZIndex;
            this.validateViewModel.ChannelID = this.viewModel.ChannelID = winInfo.SourceInfo.ID;
            this.validateViewModel.HStart = this.viewModel.HStart = winInfo.SourceInfo.HStart;
            this.validateViewModel.HSize = this.viewModel.HSize = winInfo.SourceInfo.HSize;
            this.validateViewModel.VStart = this.viewModel.VStart = winInfo.SourceInfo.VStart;
            this.validateViewModel.VSize = this.viewModel.VSize = winInfo.SourceInfo.VSize;

            // Computes the cell limits and the initial Margin, so ParentWall must already have its
            // sizes and proportion set.
            UpdateWindowMargin();

        }

        /// <summary>
        /// 更新当前窗口显示窗口间距
        /// </summary>
        public void UpdateWindowMargin()
        {
            // heightSpan holds the column of the screen that contains X0; e.g. X0 2500 with
            // HorizontalPixel 1920 gives 1.
            int heightSpan = (int)(this.viewModel.X0 / ParentWall.HorizontalPixel);
            // widthSpan counts the columns to the right of that one: with HorizontalNumber 3 and
            // column 1 it is 1; it is clamped to 0 when X0 lies past the last column.
            int widthSpan = ParentWall.HorizontalNumber - heightSpan - 1;
            if (widthSpan < 0)
            {
                widthSpan = 0;
            }

            // With the numbers above, MinLeft is 1920, MinRight is 1920 and MaxRight is 3840, all
            // in wall pixels.
            MinLeft = heightSpan * ParentWall.HorizontalPixel;
            MinRight = widthSpan * ParentWall.HorizontalPixel;
            MaxRight = (heightSpan + 1) * ParentWall.HorizontalPixel;

            // Scaling by ScreenProportion converts the pixel limits into the Margin units that the
            // drag handlers compare against.
            MinMarginLeft = MinLeft * ParentWall.ScreenProportion;
            MinMarginRight = MinRight * ParentWall.ScreenProportion;
          
            // Same cell arithmetic for rows: widthSpan2 is the row containing Y0 and heightSpan2
            // the rows below it.
            int widthSpan2 = (int)(this.viewModel.Y0 / ParentWall.VerticalPixel);
            int heightSpan2 = ParentWall.VerticalNumber - widthSpan2 - 1;
            if (heightSpan2 < 0)
            {
                heightSpan2 = 0;
            }

            MinTop = widthSpan2 * ParentWall.VerticalPixel;
            MinBottom = heightSpan2 * ParentWall.VerticalPixel;
            MaxBottom = (widthSpan2 + 1) * ParentWall.VerticalPixel;

            MinMarginTop = MinTop * ParentWall.ScreenProportion;
            MinMarginBottom = MinBottom * ParentWall.ScreenProportion;

            // Only a low-layer window gets FirstGrid values, taken from the shared define keys and
            // scaled like every other margin.
            if (this.IsLowLayer)
            {
                FirstGridXPosition = AthenaIIScreenManagerDefineKeys.InputCardSignalWidthPixel;
                FirstGridYPosition = AthenaIIScreenManagerDefineKeys.InputCardSignalHeightPixel;

                FirstGridXMargin = FirstGridXPosition * ParentWall.ScreenProportion;
                FirstGridYMargin = FirstGridYPosition * ParentWall.ScreenProportion;
            }

            // X1 and Y1 are inclusive end pixels, hence the extra minus one; with TotalWidth 5760
            // and X1 3839 the right margin covers 1920 pixels times ScreenProportion.
            double xMargin = this.viewModel.X0 * ParentWall.ScreenProportion;
            double yMargin = this.viewModel.Y0 * ParentWall.ScreenProportion;
            double xrMargin = (ParentWall.TotalWidth - this.viewModel.X1 - 1) * ParentWall.ScreenProportion;
            double yrMargin = (ParentWall.TotalHeight - this.viewModel.Y1 - 1) * ParentWall.ScreenProportion;

            this.Margin = new Thickness(xMargin, yMargin, xrMargin, yrMargin);
        }

        #region 事件定义
        /// <summary>
        /// Plain delegate fields rather than events, so an owner assigns a handler and each request
        /// method checks for null before calling.
        /// </summary>
        public delegate void CloseWindowItemHandler(int winID);
        public delegate void ModifyWindowItemParameterHandler(InputCardWinInfo param);
        public delegate void ModifyWindowItemZIndexHandler(int winID, string indexCmd);
        public ModifyWindowItemParameterHandler ModifyWindowItemParameterEvent;
        public CloseWindowItemHandler CloseWindowItemEvent;
        public ModifyWindowItemZIndexHandler ModifyWindowItemZIndexEvent;
        #endregion
        private void winItemThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb tb = sender as Thumb;
            tb.Cursor = Cursors.Hand;
            // Clears the moved flag at the start of every drag so that DragCompleted only reacts
            // to this drag.
            IsDragPositon = false;
        }

        private void winItemThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                Thumb tb = sender as Thumb;
                if (tb != null)
                {
                    // Marks that the window really moved; DragCompleted checks this before
                    // sending.
                    IsDragPositon = true;
                    // In both drag handlers yrMargin holds the top margin and ylMargin the bottom,
                    // matching the Thickness order used when the Margin is rebuilt.
                    double xrMargin = this.Margin.Right;
                    double xlMargin = this.Margin.Left;
                    double yrMargin = this.Margin.Top;
                    double ylMargin = this.Margin.Bottom;

                    // The direction of each axis decides which edge is clamped: moving right or
                    // down clamps the right or bottom margin, moving left or up clamps the left or
                    // top margin.
                    if (e.HorizontalChange >= 0 && e.VerticalChange >= 0)
                    {
                        // The snap unit is half a screen in display units; e.g. an 800-wide canvas
                        // over 2 screens snaps to multiples of 200 when within 5 percent of one.
                        xrMargin = SelfAdaption(Math.Max(this.MinMarginRight, this.Margin.Right - e.HorizontalChange),
                                    ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));

                        ylMargin = SelfAdaption(Math.Max(this.MinMarginBottom, this.Margin.Bottom - e.VerticalChange), 
                            ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));

                        // The opposite margin is derived from the unchanged sum, so the window
                        // keeps its width and height while it moves.
                        xlMargin = this.Margin.Left + this.Margin.Right - xrMargin;
                        yrMargin = this.Margin.Top + this.Margin.Bottom - ylMargin;
                    }
                    else if (e.HorizontalChange < 0 && e.VerticalChange < 0)
                    {
                        // Moving left or up: the leading margin is held at or above its minimum
                        // and snapped, and the trailing margin takes the rest of the old sum.
                        xlMargin = SelfAdaption(Math.Max(this.MinMarginLeft, this.Margin.Left + e.HorizontalChange), 
                                    ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));

                        yrMargin = SelfAdaption(Math.Max(this.MinMarginTop, this.Margin.Top + e.VerticalChange), 
                            ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));

                        ylMargin = this.Margin.Bottom + this.Margin.Top - yrMargin;
                        xrMargin = this.Margin.Right + this.Margin.Left - xlMargin;
                    }
                    else if (e.HorizontalChange >= 0 && e.VerticalChange < 0)
                    {
                        // Mixed directions apply the same rule per axis: the right edge is clamped
                        // for the horizontal move and the top edge for the vertical move.
                        xrMargin = SelfAdaption(Math.Max(this.MinMarginRight, this.Margin.Right - e.HorizontalChange), 
                                    ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));

                        xlMargin = this.Margin.Left + this.Margin.Right - xrMargin;

                        yrMargin = SelfAdaption(Math.Max(this.MinMarginTop, this.Margin.Top + e.VerticalChange),
                            ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));

                        ylMargin = this.Margin.Bottom + this.Margin.Top - yrMargin;
                    }
                    else if (e.HorizontalChange < 0 && e.VerticalChange >= 0)
                    {
                        xlMargin = SelfAdaption(Math.Max(this.MinMarginLeft, this.Margin.Left + e.HorizontalChange), 
                                        ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));

                        xrMargin = this.Margin.Right + this.Margin.Left - xlMargin;

                        ylMargin = SelfAdaption(Math.Max(this.MinMarginBottom, this.Margin.Bottom - e.VerticalChange), 
                            ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));

                        yrMargin = this.Margin.Top + this.Margin.Bottom - ylMargin;
                    }

                    // Thickness takes left, top, right, bottom, which is why the top and bottom
                    // locals appear in this order.
                    this.Margin = new Thickness(xlMargin, yrMargin, xrMargin, ylMargin);
                }
            }
            catch (Exception ex)
            { 
                // Errors are logged and swallowed, so a failed delta leaves the previous Margin in
                // place.
                logger.Error(ex.Message,ex);
            }
        }

        private void winItemThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb tb = sender as Thumb;
            // Runs even when no movement happened; only the send below depends on IsDragPositon.
            tb.Cursor = Cursors.Arrow;

            // A drag with motion turns the Margin back into pixels and asks the owner to apply
            // them; viewModel keeps the new values until ModifyWindowParamResponse answers.
            if (IsDragPositon)
            {
                UpdatePositionByMargin();
                ModifyWinInfoParamRequest();
            }
        }

        private void winItemThumb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Expands the window to the sub-cell grid first, so the request carries the maximized
            // coordinates.
            this.MaxWindowItem();
            ModifyWinInfoParamRequest();
        }

        private void winItemThumb_DragEnter(object sender, DragEventArgs e)
        {
         
        }

        private void winItemThumb_DragLeave(object sender, DragEventArgs e)
        {
           
        }

        private void winItemThumb_Drop(object sender, DragEventArgs e)
        {
        }

        private void thumbSlide_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Thumb tb = sender as Thumb;
                if (tb != null)
                {
                    // Tag is converted to a number from the handle's XAML Tag; a value that cannot
                    // be converted throws and is logged, and tags outside 1..8 leave the cursor
                    // unchanged.
                    int tab = Convert.ToInt32(tb.Tag);
                    switch (tab)
                    { 
                        case 1://左中
                            tb.Cursor = Cursors.SizeWE;
                            break;
                        case 2://左上
                            tb.Cursor = Cursors.SizeNWSE;
                            break;
                        case 3://上中
                            tb.Cursor = Cursors.SizeNS;
                            break;
                        case 4://右上
                            tb.Cursor = Cursors.SizeNESW;
                            break;
                        case 5://右中
                            tb.Cursor = Cursors.SizeWE;
                            break;
                        case 6://右下
                            tb.Cursor = Cursors.SizeNWSE;
                            break;
                        case 7://下中
                            tb.Cursor = Cursors.SizeNS;
                            break;
                        case 8://左下
                            tb.Cursor = Cursors.SizeNESW;
                            break;
                    }
                }
            }
            catch (Exception ex)
            { 
                logger.Error(ex.Message,ex);
            }
        }
        private void thumbSlide_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                Thumb tb = sender as Thumb;
                if (tb != null)
                {
                    double xrMargin = this.Margin.Right;
                    double xlMargin = this.Margin.Left;
                    double yrMargin = this.Margin.Top;
                    double ylMargin = this.Margin.Bottom;
                    
                    // Each handle moves only its own edge or edges; any edge not handled keeps its
                    // current margin.
                    int tab = Convert.ToInt32(tb.Tag);
                    switch (tab)
                    {
                        case 1://左中
                            tb.Cursor = Cursors.SizeWE;
                            // A new left margin is accepted only if it stays at or above
                            // MinMarginLeft and leaves at least WinWidthMinValue of width; e.g. on
                            // an 800-wide canvas with right margin 300 the left margin may reach
                            // 460 at most.
                            if (this.Margin.Left + e.HorizontalChange >= MinMarginLeft)
                            {
                                if (this.Margin.Left + e.HorizontalChange <= ParentWall.ActualWidth - this.Margin.Right - WinWidthMinValue)
                                {
                                    // A rejected condition leaves the edge where it was for this
                                    // delta, rather than clamping it to the limit.
                                    xlMargin = SelfAdaption(this.Margin.Left + e.HorizontalChange, ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));
                                    // For a low-layer window, an edge that started at or beyond
                                    // FirstGridXMargin is stopped there; an edge already inside
                                    // that band is not held back.
                                    if (IsLowLayer && xlMargin < FirstGridXMargin)
                                    {
                                        if (this.Margin.Left >= FirstGridXMargin)
                                        {
                                            xlMargin = FirstGridXMargin;
                                        }
                                    }
                                }
                            }
                            break;
                        case 2://左上
                            tb.Cursor = Cursors.SizeNWSE;
                            if (this.Margin.Top + e.VerticalChange >= MinMarginTop)
                            {
                                if (this.Margin.Top + e.VerticalChange <= ParentWall.ActualHeight - this.Margin.Bottom - WinHeightMinValue)
                                {
                                    // Top edge follows the same rules as the left edge, using
                                    // WinHeightMinValue and the vertical snap unit.
                                    yrMargin = SelfAdaption(this.Margin.Top + e.VerticalChange, ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));
                                    if (IsLowLayer && yrMargin < FirstGridYMargin)
                                    {
                                        if (this.Margin.Top >= FirstGridYMargin)
                                        {
                                            yrMargin = FirstGridYMargin;
                                        }
                                    }
                                }
                            }

                            if (this.Margin.Left + e.HorizontalChange >= MinMarginLeft)
                            {
                                if (this.Margin.Left + e.HorizontalChange <= ParentWall.ActualWidth - this.Margin.Right - WinWidthMinValue)
                                {
                                    xlMargin = SelfAdaption(this.Margin.Left + e.HorizontalChange, ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));
                                    if (IsLowLayer && xlMargin < FirstGridXMargin)
                                    {
                                        if (this.Margin.Left >= FirstGridXMargin)
                                        {
                                            xlMargin = FirstGridXMargin;
                                        }
                                    }
                                }
                            }
                            break;
                        case 3://上中
                            tb.Cursor = Cursors.SizeNS;
                            if (this.Margin.Top + e.VerticalChange >= MinMarginTop)
                            {
                                if (this.Margin.Top + e.VerticalChange <= ParentWall.ActualHeight - this.Margin.Bottom - WinHeightMinValue)
                                {
                                    yrMargin = SelfAdaption(this.Margin.Top + e.VerticalChange, ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));
                                    if (IsLowLayer && yrMargin < FirstGridYMargin)
                                    {
                                        if (this.Margin.Top >= FirstGridYMargin)
                                        {
                                            yrMargin = FirstGridYMargin;
                                        }
                                    }
                                }
                            }
                            break;
                        case 4://右上
                            tb.Cursor = Cursors.SizeNESW;
                            if (this.Margin.Top + e.VerticalChange >= MinMarginTop)
                            {
                                if (this.Margin.Top + e.VerticalChange <= ParentWall.ActualHeight - this.Margin.Bottom - WinHeightMinValue)
                                {
                                    yrMargin = SelfAdaption(this.Margin.Top + e.VerticalChange, ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));
                                    if (IsLowLayer && yrMargin < FirstGridYMargin)
                                    {
                                        if (this.Margin.Top >= FirstGridYMargin)
                                        {
                                            yrMargin = FirstGridYMargin;
                                        }
                                    }
                                }
                            }

                            // Right and bottom edges shrink their margin as the pointer moves
                            // toward them, hence the subtraction, and have no FirstGrid check.
                            if (this.Margin.Right - e.HorizontalChange >= MinMarginRight)
                            {
                                if (this.Margin.Right - e.HorizontalChange <= ParentWall.ActualWidth - this.Margin.Left - WinWidthMinValue)
                                {
                                    xrMargin = SelfAdaption(this.Margin.Right - e.HorizontalChange, ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));
                                }
                            }
                            break;
                        case 5://右中
                            tb.Cursor = Cursors.SizeWE;
                            if (this.Margin.Right - e.HorizontalChange >= MinMarginRight)
                            {
                                // This handle uses a strict comparison, so it refuses a right
                                // margin that would leave exactly WinWidthMinValue of width.
                                if (this.Margin.Right - e.HorizontalChange < ParentWall.ActualWidth - this.Margin.Left - WinWidthMinValue)
                                {
                                    xrMargin = SelfAdaption(this.Margin.Right - e.HorizontalChange, ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));
                                }
                            }
                            break;
                        case 6://右下
                            tb.Cursor = Cursors.SizeNWSE;
                            if (this.Margin.Right - e.HorizontalChange >= MinMarginRight)
                            {
                                if (this.Margin.Right - e.HorizontalChange <= ParentWall.ActualWidth - this.Margin.Left - WinWidthMinValue)
                                {
                                    xrMargin = SelfAdaption(this.Margin.Right - e.HorizontalChange, ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));
                                }
                            }

                            if (this.Margin.Bottom - e.VerticalChange >= MinMarginBottom)
                            {
                                if (this.Margin.Bottom - e.VerticalChange <= ParentWall.ActualHeight - this.Margin.Top - WinHeightMinValue)
                                {
                                    ylMargin = SelfAdaption(this.Margin.Bottom - e.VerticalChange, ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));
                                }
                            }
                            break;
                        case 7://下中
                            tb.Cursor = Cursors.SizeNS;
                            if (this.Margin.Bottom - e.VerticalChange >= MinMarginBottom)
                            {
                                if (this.Margin.Bottom - e.VerticalChange <= ParentWall.ActualHeight - this.Margin.Top - WinHeightMinValue)
                                {
                                    ylMargin = SelfAdaption(this.Margin.Bottom - e.VerticalChange, ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));
                                }
                            }
                            break;
                        case 8://左下
                            tb.Cursor = Cursors.SizeNESW;
                            if (this.Margin.Left + e.HorizontalChange >= MinMarginLeft)
                            {
                                if (this.Margin.Left + e.HorizontalChange <= ParentWall.ActualWidth - this.Margin.Right - WinWidthMinValue)
                                {
                                    xlMargin = SelfAdaption(this.Margin.Left + e.HorizontalChange, ParentWall.ActualWidth / (2 * ParentWall.HorizontalNumber));
                                    if (IsLowLayer && xlMargin < FirstGridXMargin)
                                    {
                                        if (this.Margin.Left >= FirstGridXMargin)
                                        {
                                            xlMargin = FirstGridXMargin;
                                        }
                                    }
                                }
                            }

                            if (this.Margin.Bottom - e.VerticalChange >= MinMarginBottom)
                            {
                                if (this.Margin.Bottom - e.VerticalChange <= ParentWall.ActualHeight - this.Margin.Top - WinHeightMinValue)
                                {
                                    ylMargin = SelfAdaption(this.Margin.Bottom - e.VerticalChange, ParentWall.ActualHeight / (2 * ParentWall.VerticalNumber));
                                }
                            }
                            break;
                    }

                    // Rebuilt from the four locals, so only the accepted edges change.
                    this.Margin = new Thickness(xlMargin, yrMargin, xrMargin, ylMargin);
                }
            }
            catch (Exception ex)
            { 
                logger.Error(ex.Message,ex);
            }
        }

        private void thumbSlide_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Unlike the move thumb, a resize always sends an update when released, even if no
            // edge changed.
            UpdatePositionByMargin();
            ModifyWinInfoParamRequest();
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            CloseWindowRequest();
        }

        #region 窗口图层显示管理
        /// <summary>
        /// 窗口图层：置顶
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menu_top_Click(object sender, RoutedEventArgs e)
        {
            ModifyWinZIndexLayerRequest("top");
        }

        /// <summary>
        /// 窗口图层：置底
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menu_bottom_Click(object sender, RoutedEventArgs e)
        {
            ModifyWinZIndexLayerRequest("bottom");
        }

        /// <summary>
        /// 窗口图层：上移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menu_up_Click(object sender, RoutedEventArgs e)
        {
            ModifyWinZIndexLayerRequest("up");
        }

        /// <summary>
        /// 窗口图层：下移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menu_down_Click(object sender, RoutedEventArgs e)
        {
            ModifyWinZIndexLayerRequest("down");
        }

        /// <summary>
        /// 窗口参数设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menu_position_Click(object sender, RoutedEventArgs e)
        {
            // Without restrictions the dialog may use the whole wall, with inclusive last pixel
            // indexes as ranges.
            int rangeX = ParentWall.HorizontalNumber * ParentWall.HorizontalPixel - 1;
            int rangeY = ParentWall.VerticalNumber * ParentWall.VerticalPixel - 1;
            int xStart = 0;
            int yStart = 0;

            // In single mode the dialog range is the one screen containing X0/Y0: start at its
            // first pixel, end at its last.
            if (ParentWall.IsSingleMode)
            {
                int heightSpan = (int)(viewModel.X0 / ParentWall.HorizontalPixel);
                int widthSpan = (int)(viewModel.Y0 / ParentWall.VerticalPixel);
                xStart = heightSpan * ParentWall.HorizontalPixel;
                yStart = widthSpan * ParentWall.VerticalPixel;
                rangeX = (heightSpan + 1) * ParentWall.HorizontalPixel - 1;
                rangeY = (widthSpan + 1) * ParentWall.VerticalPixel - 1;
            }
            else if (viewModel.IsLowLayer)
            {
                // A low-layer window on a 1x4, 2x2 or 4x1 wall gets start values one pixel before
                // the second screen on the affected axes; other layouts keep the start at 0.
                if (ParentWall.HorizontalNumber == 1 && ParentWall.VerticalNumber == 4)
                {
                    xStart = 0;
                    yStart = ParentWall.VerticalPixel - 1;
                }
                else if (ParentWall.HorizontalNumber == 2 && ParentWall.VerticalNumber == 2)
                {
                    xStart = ParentWall.HorizontalPixel - 1;
                    yStart = ParentWall.VerticalPixel - 1;
                }
                else if (ParentWall.HorizontalNumber == 4 && ParentWall.VerticalNumber == 1)
                {
                    xStart = ParentWall.HorizontalPixel - 1;
                    yStart = 0;
                }
            }

            // The dialog edits against viewModel and returns its own view model, whose values are
            // copied back only when it is confirmed.
            AthenaPage_InputWinParamDialog dialog = new AthenaPage_InputWinParamDialog(viewModel, rangeX, rangeY, xStart, yStart, ParentWall.IsSingleMode);
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();
            // Cancel leaves viewModel and the Margin untouched and sends nothing.
            if (dialog.DialogResult == true)
            {
                viewModel.X0 = dialog.viewModel.X0;
                viewModel.X1 = dialog.viewModel.X1;
                viewModel.Y0 = dialog.viewModel.Y0;
                viewModel.Y1 = dialog.viewModel.Y1;
                viewModel.ChannelID = dialog.viewModel.ChannelID;

                viewModel.VStart = dialog.viewModel.VStart;
                viewModel.VSize = dialog.viewModel.VSize;
                viewModel.HStart = dialog.viewModel.HStart;
                viewModel.HSize = dialog.viewModel.HSize;

                dialog.Close();
                // Layout is refreshed from the edited pixels before sending, so the display shows
                // the new position while the request is pending.
                UpdateWindowMargin();
                ModifyWinInfoParamRequest();
            }
        }

        #endregion

        #region [类函数重载]
        private void UpdatePositionByMargin()
        {
            // Inverts the scaling by TotalWidth/ActualWidth; the small offset keeps values like
            // 1919.9999 from flooring to 1919. E.g. ratio 6 and left margin 320 give X0 1920.
            viewModel.X0 = Math.Floor(this.Margin.Left * (ParentWall.TotalWidth / ParentWall.ActualWidth) + 0.00001);
            viewModel.Y0 = Math.Floor(this.Margin.Top * (ParentWall.TotalHeight / ParentWall.ActualHeight) + 0.00001);
            // Right edge is converted from the canvas width minus the right margin, then reduced
            // by one for an inclusive end; with ratio 6 and right margin 320 on a 960-wide canvas
            // this gives 3839.
            viewModel.X1 = Math.Floor((ParentWall.ActualWidth - this.Margin.Right) * (ParentWall.TotalWidth / ParentWall.ActualWidth) + 0.00001) - 1;
            viewModel.Y1 = Math.Floor((ParentWall.ActualHeight - this.Margin.Bottom) * (ParentWall.TotalHeight / ParentWall.ActualHeight) + 0.00001) - 1;
        }

        private double SelfAdaption(double data1, double data2)
        {
            // Snaps only values within 5 percent of a multiple of data2; e.g. with data2 100, 203
            // becomes 200, 297 becomes 300 and 250 is returned unchanged. If data2 is 0 the
            // remainder is NaN, both tests fail and data1 comes back unchanged.
            if ((data1 % data2) / data2 < 0.05)
            {
                data1 = Math.Floor(data1 / data2) * data2;
            }
            else if ((data1 % data2) / data2 > 0.95)
            {
                data1 = Math.Ceiling(data1 / data2) * data2;
            }
            return data1;
        }

        /// <summary>
        /// 最大化窗口
        /// </summary>
        private void MaxWindowItem()
        {
            try
            {
                // Divides each screen into SplitCount parts and grows the window outward to whole
                // parts on every side.
                double partSub = ParentWall.SplitCount;

                double pixelWidth = ParentWall.HorizontalPixel / partSub;
                double pixelHeight = ParentWall.VerticalPixel / partSub;

                double widthSpan = ParentWall.HorizontalNumber * partSub;
                double heightSpan = ParentWall.VerticalNumber * partSub;

                double actualPixelWidth = ParentWall.ActualWidth / widthSpan;//实际百分比
                double actualPixelHeight = ParentWall.ActualHeight / heightSpan;

                // Floors how many whole parts each margin covers; e.g. parts 200 wide and a left
                // margin of 250 give xStart 1, and a right margin of 130 gives xEnd 0.
                int xStart = Math.Max(0, Convert.ToInt32(Math.Floor(this.Margin.Left / actualPixelWidth + 0.000001)));
                int yStart = Math.Max(0, Convert.ToInt32(Math.Floor(this.Margin.Top / actualPixelHeight + 0.000001)));                
                int xEnd = Math.Max(0, Convert.ToInt32(Math.Floor(this.Margin.Right / actualPixelWidth + 0.000001)));
                int yEnd = Math.Max(0, Convert.ToInt32(Math.Floor(this.Margin.Bottom / actualPixelHeight + 0.000001)));

                // With HorizontalPixel 1920, SplitCount 2 and two screens (4 parts of 960 pixels),
                // that gives X0 960 and X1 4*960-1 = 3839.
                viewModel.X0 = xStart * pixelWidth;
                viewModel.Y0 = yStart * pixelHeight;
                viewModel.X1 = (widthSpan - xEnd) * pixelWidth - 1;
                viewModel.Y1 = (heightSpan - yEnd) * pixelHeight - 1;

                // In single mode the result is capped to the screen held when the limits were last
                // computed; MaxRight and MaxBottom come from UpdateWindowMargin.
                if (IsSingleMode)
                {
                    if (viewModel.X1 > MaxRight)
                    {
                        viewModel.X1 = MaxRight - 1;
                    }
                    if (viewModel.Y1 > MaxBottom)
                    {
                        viewModel.Y1 = MaxBottom - 1;
                    }
                }

                // Same margin formula as UpdateWindowMargin, applied to the new pixel values.
                double xMargin = viewModel.X0 * ParentWall.ScreenProportion;
                double yMargin = viewModel.Y0 * ParentWall.ScreenProportion;
                double xrMargin = (ParentWall.TotalWidth - viewModel.X1 - 1) * ParentWall.ScreenProportion;
                double yrMargin = (ParentWall.TotalHeight - viewModel.Y1 - 1) * ParentWall.ScreenProportion;

                this.Margin = new Thickness(xMargin, yMargin, xrMargin, yrMargin);
            }
            catch (Exception ex)
            { 
                logger.Error(ex.Message,ex);
            }
        }

        public int GetZIndex()
        { 
            // Returns the confirmed layer, not the one possibly pending in viewModel.
            return this.validateViewModel.ZIndex;
        }
        public void SetZIndex(int value)
        {
            // Writes both models so the layer is treated as confirmed immediately.
            this.validateViewModel.ZIndex = this.viewModel.ZIndex = value;
        }
        #endregion

        #region 通用数据发送
        /// <summary>
        /// 窗口参数修改请求
        /// </summary>
        private void ModifyWinInfoParamRequest()
        {
            // Nothing is sent without a handler, and viewModel then keeps its unconfirmed values.
            if (this.ModifyWindowItemParameterEvent != null)
            {
                // A new InputCardWinInfo is filled from viewModel each time, so the handler
                // receives a snapshot that later edits here do not touch.
                InputCardWinInfo winInfo = new InputCardWinInfo();
                winInfo.ID = this.viewModel.ID;
                winInfo.AthenaID = this.viewModel.AthenaID;
                winInfo.SlotID = this.viewModel.SlotID;
                winInfo.X0 = this.viewModel.X0;
                winInfo.X1 = this.viewModel.X1;
                winInfo.Y0 = this.viewModel.Y0;
                winInfo.Y1 = this.viewModel.Y1;
                winInfo.ZIndex = this.viewModel.ZIndex;
                winInfo.SourceInfo.ID = this.viewModel.ChannelID;
                winInfo.SourceInfo.HStart = this.viewModel.HStart;
                winInfo.SourceInfo.HSize = this.viewModel.HSize;
                winInfo.SourceInfo.VStart = this.viewModel.VStart;
                winInfo.SourceInfo.VSize = this.viewModel.VSize;

                if (this.ModifyWindowItemParameterEvent != null)
                    this.ModifyWindowItemParameterEvent(winInfo);
            }
        }

        private void ModifyWinZIndexLayerRequest(string indexCmd)
        {
            if (this.ModifyWindowItemZIndexEvent != null)
            {
                // Passes one of the command strings "top", "bottom", "up" or "down" from the menu
                // handlers; no local state changes until SetZIndex is called.
                this.ModifyWindowItemZIndexEvent(viewModel.ID, indexCmd);
            }
        }

        private void CloseWindowRequest()
        {
            if (this.CloseWindowItemEvent != null)
            {
                // Only the window ID is passed; this control does not remove itself.
                this.CloseWindowItemEvent(viewModel.ID);
            }
        }

        public void ModifyWindowParamResponse(bool isSuccess, bool isSynchronization, InputCardWinInfo winInfo)
        {
            // Success with synchronization adopts the returned values in both models and redraws;
            // success without it only updates the confirmed copy; failure restores viewModel from
            // the confirmed copy and redraws.
            if (isSuccess)
            {
                // The returned winInfo may differ from what was sent, so the layout is recomputed
                // from it, which also refreshes the cell limits.
                if (isSynchronization)
                {
                    this.viewModel.X0 = this.validateViewModel.X0 = winInfo.X0;
                    this.viewModel.X1 = this.validateViewModel.X1 = winInfo.X1;
                    this.viewModel.Y0 = this.validateViewModel.Y0 = winInfo.Y0;
                    this.viewModel.Y1 = this.validateViewModel.Y1 = winInfo.Y1;
                    this.viewModel.ZIndex = this.validateViewModel.ZIndex = winInfo.ZIndex;
                    this.viewModel.ChannelID = this.validateViewModel.ChannelID = winInfo.SourceInfo.ID;
                    this.viewModel.HStart = this.validateViewModel.HStart = winInfo.SourceInfo.HStart;
                    this.viewModel.HSize = this.validateViewModel.HSize = winInfo.SourceInfo.HSize;
                    this.viewModel.VStart = this.validateViewModel.VStart = winInfo.SourceInfo.VStart;
                    this.viewModel.VSize = this.validateViewModel.VSize = winInfo.SourceInfo.VSize;
                    UpdateWindowMargin();
                }
                else
                {
                    // viewModel and the Margin are left as they are, so the display keeps what the
                    // user set while the rollback copy follows the confirmed values.
                    this.validateViewModel.X0 = winInfo.X0;
                    this.validateViewModel.X1 = winInfo.X1;
                    this.validateViewModel.Y0 = winInfo.Y0;
                    this.validateViewModel.Y1 = winInfo.Y1;
                    this.validateViewModel.ZIndex = winInfo.ZIndex;
                    this.validateViewModel.ChannelID = winInfo.SourceInfo.ID;
                    this.validateViewModel.HStart = winInfo.SourceInfo.HStart;
                    this.validateViewModel.HSize = winInfo.SourceInfo.HSize;
                    this.validateViewModel.VStart = winInfo.SourceInfo.VStart;
                    this.validateViewModel.VSize = winInfo.SourceInfo.VSize;
                }
            }
            else
            {
                // Reverting the view model alone would not move the control, so UpdateWindowMargin
                // is called afterwards to restore the Margin too.
                this.viewModel.X0 = this.validateViewModel.X0;
                this.viewModel.X1 = this.validateViewModel.X1;
                this.viewModel.Y0 = this.validateViewModel.Y0;
                this.viewModel.Y1 = this.validateViewModel.Y1;
                this.viewModel.ZIndex = this.validateViewModel.ZIndex;
                this.viewModel.ChannelID = this.validateViewModel.ChannelID;
                this.viewModel.HStart = this.validateViewModel.HStart;
                this.viewModel.HSize = this.validateViewModel.HSize;
                this.viewModel.VStart = this.validateViewModel.VStart;
                this.viewModel.VSize = this.validateViewModel.VSize;
                UpdateWindowMargin();
            }
        }
        #endregion

    }
}
