/*
 * Provides a dialog window base with no title bar parts; it sets its default style key and exposes
 * a BackgroundColor dependency property that the class itself never reads.
 */
using System.Windows;
using System.Windows.Media;

namespace Valtano.Frameworks.Theme.Controls
{
    /// <summary>
    /// 不含标题栏的模态框
    /// </summary>
    public class BaseNoTitleDialog : Window
    {
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(SolidColorBrush), typeof(BaseNoTitleDialog), new UIPropertyMetadata(null));

        /// <summary>
        /// 背景色
        /// </summary>
        public SolidColorBrush BackgroundColor
        {
            get { return (SolidColorBrush)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseNoTitleDialog()
        {
            // WPF takes this dialog's template from the style keyed by this type.
            DefaultStyleKey = typeof(BaseNoTitleDialog);
            Loaded += (sender, e) => InitializeEvent();
        }

        /// <summary>
        /// 模板变化
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Adds nothing to the base call; no template parts are looked up, so the template
            // needs no named parts.
            base.OnApplyTemplate();
        }

        /// <summary>
        /// 控件初始化监听事件
        /// </summary>
        private void InitializeEvent()
        {
        }
    }
}
