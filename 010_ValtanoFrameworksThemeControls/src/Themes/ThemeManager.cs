/*
 * Merges a named theme dictionary into application resources and replaces the previous one. The
 * tab-control event dictionary is nested inside it, so both leave together on the next change.
 * Replace appends the new dictionary last, so its keys override earlier merged ones; I18NManager
 * shares Replace.
 */
using System;
using System.Windows;
using Valtano.Frameworks.Theme.Events;

namespace Valtano.Frameworks.Theme.Themes
{
    /// <summary>
    /// 主题管理：把 Themes/{主题名}.xaml（颜色与命名样式）并入程序资源，替换上一个主题
    /// </summary>
    public static class ThemeManager
    {
        private static ResourceDictionary currentDictionary;

        /// <summary>
        /// 当前主题名，如 "BlackTheme"
        /// </summary>
        public static string Current { get; private set; }

        public static void ApplyTheme(Application app, string themeName)
        {
            currentDictionary = Replace(app, currentDictionary, "Themes/" + themeName + ".xaml");
            // 标签页关闭按钮的样式带代码（Blue_TabControlEvent），用实例并入以接上其事件
            currentDictionary.MergedDictionaries.Add(new Blue_TabControlEvent());
            Current = themeName;
        }

        /// <summary>
        /// 载入本程序集 src/ 下的资源字典，并入程序资源，替换 old
        /// </summary>
        internal static ResourceDictionary Replace(Application app, ResourceDictionary old, string path)
        {
            ResourceDictionary dictionary = new ResourceDictionary();
            dictionary.Source = new Uri("pack://application:,,,/Theme;component/src/" + path, UriKind.Absolute);
            if (old != null) app.Resources.MergedDictionaries.Remove(old);
            app.Resources.MergedDictionaries.Add(dictionary);
            return dictionary;
        }

        public static ResourceDictionary GetCurrentThemeResourceDictionary()
        {
            return currentDictionary;
        }
    }
}
