/*
 * A WPF control that draws one window of a scaled-down screen-wall preview. It sizes and places
 * itself from the parent wall's window geometry multiplied by the wall's ScreenProportion. Its
 * margin is set either straight from that geometry or by a scroll step that wraps around the
 * wall's scaled pixel extent. Dragging the thumb leaves the control where it is: the new margin is
 * clamped inside the wall, converted back to wall pixels and passed to ModifyWinItemPositonEvent
 * subscribers. The image is the wall's text description drawn as a bitmap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Common.Utilitys;
using System.Windows.Controls.Primitives;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// OSDWinItem.xaml 的交互逻辑
    /// </summary>
    public partial class OSDWinItem : UserControl
    {
        /// <summary>
        /// Every size, position and image input is read from this wall, so it must be non-null
        /// before UpdateWindowMargin runs in the constructor.
        /// </summary>
        private OSDScreenWall ParentWall;
        private bool IsTrans;
        private string ForeColor = "#FFFFFFFF";
        private string BackColor = "#FF000000";

        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #region events
        public delegate void ModifyWinItemPositonHandler(int left, int top);

        private ModifyWinItemPositonHandler modifyPositionHandler;
        /// <summary>
        /// Lock-free add and remove: read the current delegate, build the combined or reduced one,
        /// and swap it in only if the field is unchanged, retrying otherwise so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event ModifyWinItemPositonHandler ModifyWinItemPositonEvent
        {
            add
            {
                ModifyWinItemPositonHandler handler;
                var backuphandler = modifyPositionHandler;
                do
                {
                    handler = backuphandler;
                    var newhandler = (ModifyWinItemPositonHandler)Delegate.Combine(handler, value);
                    // CompareExchange returns the value the field held, and it equals handler only
                    // when the swap took place, which ends the loop.
                    backuphandler = System.Threading.Interlocked.CompareExchange(ref modifyPositionHandler, newhandler, handler);
                } while (backuphandler != handler);
            }
            remove
            {
                ModifyWinItemPositonHandler handler;
                var backuphandler = modifyPositionHandler;
                do
                {
                    handler = backuphandler;
                    var newhandler = (ModifyWinItemPositonHandler)Delegate.Remove(handler, value);
                    backuphandler = System.Threading.Interlocked.CompareExchange(ref modifyPositionHandler, newhandler, handler);
                } while (backuphandler != handler);
            }

        }
        #endregion

        public OSDWinItem(string imageDesc,string foreColor, string backColor, bool isTrans,OSDScreenWall parent)
        {
            this.ForeColor = foreColor;
            this.BackColor = backColor;
            this.IsTrans = isTrans;
            this.ParentWall = parent;

            // The fields are assigned before the layout is set up because the margin calculation
            // that follows reads ParentWall.
            InitializeComponent();
            this.UpdateWindowMargin();
        }
        /// <summary>
        /// Converts wall pixels to preview units, e.g. WinLeft 1920 with ScreenProportion 0.1 gives
        /// a left margin of 192.
        /// </summary>
        public void UpdateWindowMargin()
        {
            double left = this.ParentWall.WinLeft * this.ParentWall.ScreenProportion;
            double top = this.ParentWall.WinTop * this.ParentWall.ScreenProportion;
            double width = this.ParentWall.WinWidth * this.ParentWall.ScreenProportion;
            double height = this.ParentWall.WinHeight * this.ParentWall.ScreenProportion;

            this.Width = width;
            this.Height = height;

            this.Margin = new Thickness(left, top, 0, 0);
        }
        public void UpdateImageSource()
        {
            try
            {
                // A zero or negative size, or an empty description, clears the image instead of
                // rendering.
                if (this.ParentWall.WinWidth <= 0 || this.ParentWall.WinHeight <= 0
                    || string.IsNullOrEmpty(this.ParentWall.ImageDescribe))
                {
                    this.image.Source = null;
                    return;
                }
                this.image.Source = OSDFontStyleHelper.ConvertToBitmap3(this.ParentWall.WinWidth,
                                                                this.ParentWall.WinHeight,
                                                                this.ParentWall.WinWidth,
                                                                this.ParentWall.ImageDescribe,
                                                                20,
                                                                "SimSun-ExtB");
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
            
        }

        /// <summary>
        /// Direction 0 moves left, 1 right, 2 up and 3 down; any other value writes back the
        /// current margin unchanged. Speed is in wall pixels and is scaled like the geometry.
        /// </summary>
        public void UpdateWindowMargin(int direction, int speed)
        {
            double left, top, hPixel, vPixel, scrollSpeed;

            left = Margin.Left;
            top = Margin.Top;
            hPixel = this.ParentWall.HorizontalPixel * this.ParentWall.ScreenProportion;
            vPixel = this.ParentWall.VerticalPixel * this.ParentWall.ScreenProportion;
            scrollSpeed = speed * this.ParentWall.ScreenProportion;
            switch(direction)
            {
                case 0:
                    left = left - scrollSpeed;
                    // Once the control is fully off the left edge it jumps right by the wall width
                    // plus its own width. For example, left -105, Width 100 and hPixel 192 give
                    // 187.
                    if (left + Width < 0)
                    {
                        left = left + hPixel + Width;
                    }
                    break;
                case 1:
                    left = left + scrollSpeed;
                    // Moving right, once the left edge passes the wall width the control is placed
                    // so its right edge sits just left of zero.
                    if (left - hPixel > 0)
                    {
                        left = left - hPixel - Width;
                    }
                    break;
                case 2:
                    top = top - scrollSpeed;
                    // Vertical wrapping mirrors the horizontal cases, using Height and the scaled
                    // vertical extent.
                    if (top + Height < 0)
                    {
                        top = top + vPixel + Height;
                    }
                    break;
                case 3:
                    top = top + scrollSpeed;
                    if (top - vPixel > 0)
                    {
                        top = top - vPixel - Height;
                    }
                    break;
            }
            Margin = new Thickness(left, top, 0, 0);
        }
        /// <summary>
        /// Converts preview margins back to wall pixels, rounding down, e.g. 187.5 with proportion
        /// 0.1 gives 1875, and raises the event if anyone subscribed.
        /// </summary>
        private void UpdatePositionByMargin(double leftMargin, double topMargin)
        {
            int left = (int)Math.Floor(leftMargin / ParentWall.ScreenProportion);
            int top = (int)Math.Floor(topMargin / ParentWall.ScreenProportion);
            if (modifyPositionHandler != null)
            {
                modifyPositionHandler(left, top);
            }
        }

        #region drag
        private void winItemThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb _thumb = sender as Thumb;
            _thumb.Cursor = Cursors.Hand;
        }

        private void winItemThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                Thumb _thumb = sender as Thumb;
                if (_thumb != null)
                {
                    double left = Margin.Left;
                    double top = Margin.Top;

                    // Keeps the item between 0 and the scaled wall width minus its own width. If
                    // the item is wider than the wall, Min goes negative and Max pins it at 0.
                    left = Math.Max(0, Math.Min((ParentWall.HorizontalPixel * ParentWall.ScreenProportion) - this.Width,
                                                Margin.Left + e.HorizontalChange));
                    top = Math.Max(0, Math.Min((ParentWall.VerticalPixel * ParentWall.ScreenProportion) - this.Height,
                                                Margin.Top + e.VerticalChange));

                    // Margin itself is not changed here; only subscribers learn the requested
                    // position.
                    UpdatePositionByMargin(left, top);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Resets the cursor that DragStarted set to a hand.
        /// </summary>
        private void winItemThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb _thumb = sender as Thumb;
            _thumb.Cursor = Cursors.Arrow;
        }
        #endregion
    }
}
