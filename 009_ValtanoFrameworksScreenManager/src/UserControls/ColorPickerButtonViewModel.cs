/*
 * Holds the state the color picker button binds to: which button is shown, the drop-down's color
 * items, its height and the color currently displayed. Each setter stores the value and raises a
 * change notification through BindableBase so bindings refresh, and Init fills the color list from
 * the control's values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// 颜色选择按钮数据模型
    /// </summary>
    public class ColorPickerButtonViewModel : BindableBase
    {
        #region 属性
        /// <summary>
        /// Grows by 35 per color in Init and is never reduced there, so a second Init call adds to
        /// the earlier total.
        /// </summary>
        private int maxDropHeight = 0;
        /// <summary>
        /// 下拉框最大高度
        /// </summary>
        public int MaxDropHeight
        {
            get { return this.maxDropHeight; }
            set 
            { 
                this.maxDropHeight = value;
                base.OnPropertyChanged("MaxDropHeight");
            }
        }

        /// <summary>
        /// Shown until Init receives a non-empty selected color or a combo selection replaces it.
        /// </summary>
        private string selectedColorView = "Red";
        /// <summary>
        /// 当前显示颜色
        /// </summary>
        public string SelectedColorView
        {
            get { return this.selectedColorView; }
            set 
            {
                this.selectedColorView = value;
                base.OnPropertyChanged("SelectedColorView");
            }
        }

        private Visibility fontBtnVisible = Visibility.Collapsed;
        /// <summary>
        /// 是否显示字体颜色按钮
        /// </summary>
        public Visibility FontBtnVisible
        {
            get { return this.fontBtnVisible; }
            set 
            { 
                this.fontBtnVisible = value;
                base.OnPropertyChanged("FontBtnVisible");
            }
        }

        private Visibility backBtnVisible = Visibility.Collapsed;
        /// <summary>
        /// 是否显示字体背景颜色按钮
        /// </summary>
        public Visibility BackBtnVisible
        {
            get { return this.backBtnVisible; }
            set 
            { 
                this.backBtnVisible = value;
                base.OnPropertyChanged("BackBtnVisible");
            }
        }

        private Visibility highlightBtnVisible = Visibility.Collapsed;
        /// <summary>
        /// 是否显示字体高亮颜色按钮
        /// </summary>
        public Visibility HighlightBtnVisible
        {
            get { return this.highlightBtnVisible; }
            set 
            { 
                this.highlightBtnVisible = value;
                base.OnPropertyChanged("HighlightBtnVisible");
            }
        }

        /// <summary>
        /// Init clears and refills this same instance, so bound lists see the changes through the
        /// collection's own notifications; replacing it via the setter raises ColorList instead.
        /// </summary>
        private ObservableCollection<ColorPickerButtonItem> colorList = new ObservableCollection<ColorPickerButtonItem>();
        /// <summary>
        /// 颜色列表
        /// </summary>
        public ObservableCollection<ColorPickerButtonItem> ColorList
        {
            get { return this.colorList; }
            set 
            { 
                this.colorList = value;
                base.OnPropertyChanged("ColorList");
            }
        }
        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void Init(List<string> list, string selectedColor)
        {
            this.ColorList.Clear();
            foreach (string color in list)
            {
                // Starting from the initial 0, a four-color list ends at 140, one 35-unit row per
                // item.
                this.MaxDropHeight += 35;

                ColorPickerButtonItem item = new ColorPickerButtonItem();
                item.BackColor = color;
                this.ColorList.Add(item);
            }
            // A null or empty selected color leaves the current display color, at first "Red", in
            // place.
            if (!string.IsNullOrEmpty(selectedColor))
            {
                this.SelectedColorView = selectedColor;
            }
        }
    }

    /// <summary>
    /// 颜色选择项
    /// </summary>
    public class ColorPickerButtonItem : BindableBase
    {
        /// <summary>
        /// Default used until BackColor is set; Init always sets it from the list entry.
        /// </summary>
        private string backColor = "Red";
        /// <summary>
        /// 颜色
        /// </summary>
        public string BackColor
        {
            get { return this.backColor; }
            set
            {
                this.backColor = value;
                base.OnPropertyChanged("BackColor");
            }
        }
    }
}
