/*
 * Holds the bindable state of one WidgetTemplate: position, size and the visibility of the
 * selection box. Each property passes its name to BindableBase's OnPropertyChanged when set.
 * PositionX and PositionY also rebuild PositionMargin, a "left, top, right, bottom" string with
 * right and bottom fixed at 0. WidgetInfo and WidgetType are plain fields, written by
 * WidgetTemplate.SetCentralUIItem, that raise no notification.
 */
using System;
using System.Windows;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using DefineKeys = Valtano.Frameworks.CentralConfigurationManager.DefineKeys;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls
{
    /// <summary>
    /// 控件共有属性
    /// </summary>
    public class WidgetTemplateViewModel : BindableBase
    {
        /// <summary>
        /// 控件信息
        /// </summary>
        public CentralWidgetInfo WidgetInfo;
        /// <summary>
        /// 控件类型
        /// </summary>
        public DefineKeys.CentralWidgetType WidgetType;
        /// <summary>
        /// 位置X
        /// </summary>
        private int positionX;
        /// <summary>
        /// Setting X composes the margin with the current Y, so setting X then Y raises
        /// PositionMargin twice. With X 200 and Y 50 the final text is "200, 50, 0, 0".
        /// </summary>
        public int PositionX
        {
            get
            {
                return positionX;
            }
            set
            {
                this.positionX = value;
                base.OnPropertyChanged("PositionX");
                this.PositionMargin = String.Format("{0}, {1}, 0, 0", positionX, positionY);
            }
        }
        /// <summary>
        /// 位置Y
        /// </summary>
        private int positionY;
        public int PositionY
        {
            get
            {
                return positionY;
            }
            set
            {
                this.positionY = value;
                base.OnPropertyChanged("PositionY");
                this.PositionMargin = String.Format("{0}, {1}, 0, 0", positionX, positionY);
            }
        }
        /// <summary>
        /// 位置
        /// </summary>
        private string positionMargin = "0,0,0,0";
        /// <summary>
        /// Stays "0,0,0,0" until either coordinate is set.
        /// </summary>
        public string PositionMargin
        {
            get
            {
                return positionMargin;
            }
            set
            {
                positionMargin = value;
                base.OnPropertyChanged("PositionMargin");
            }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        private int widthSize = 100;
        /// <summary>
        /// Defaults to 100 wide and 40 high until the template writes the info's size; for a group
        /// the template may then raise both to fit its children.
        /// </summary>
        public int WidthSize
        {
            get
            {
                return widthSize;
            }
            set
            {
                // There is no equality check, so assigning the same value still raises the
                // notification.
                widthSize = value;
                base.OnPropertyChanged("WidthSize");
            }
        }
        private int heightSize = 40;
        /// <summary>
        /// 高度
        /// </summary>
        public int HeightSize
        {
            get
            {
                return heightSize;
            }
            set
            {
                heightSize = value;
                base.OnPropertyChanged("HeightSize");
            }
        }
        /// <summary>
        /// Collapsed by default, so a new template shows no selection box until
        /// SetIsSelected(true).
        /// </summary>
        private Visibility isSelectedVisible = Visibility.Collapsed;
        /// <summary>
        /// 是否选中
        /// </summary>
        public Visibility IsSelectedVisible
        {
            get
            {
                return isSelectedVisible;
            }
            set
            {
                isSelectedVisible = value;
                this.OnPropertyChanged("IsSelectedVisible");
            }
        }
    }

}
