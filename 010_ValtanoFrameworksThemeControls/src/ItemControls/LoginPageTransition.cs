/*
 * Shows one page at a time as its content. SetInitPage places a page without animation; ShowPage
 * replaces it and slides it in when TransitionType is LeftReplace, the default.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Valtano.Frameworks.Theme.ItemControls
{
    /// <summary>
    /// 页面切换方式
    /// </summary>
    public enum PageTransitionType
    {
        /// <summary>新页从左侧滑入替换旧页</summary>
        LeftReplace
    }

    /// <summary>
    /// 登录页切换控件：一次显示一页，换页时按 TransitionType 动画
    /// </summary>
    public class LoginPageTransition : ContentControl
    {
        public PageTransitionType TransitionType { get; set; }

        public void SetInitPage(UserControl page)
        {
            Content = page;
        }

        public void ShowPage(UserControl page)
        {
            Content = page;
            if (TransitionType == PageTransitionType.LeftReplace)
            {
                TranslateTransform transform = new TranslateTransform();
                page.RenderTransform = transform;
                // The page starts one control width to the left (-400 for a 400-wide control) and
                // reaches 0 in 300 ms. Before layout ActualWidth is 0, so the page does not move.
                transform.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(-ActualWidth, 0, TimeSpan.FromMilliseconds(300)));
            }
        }
    }
}
