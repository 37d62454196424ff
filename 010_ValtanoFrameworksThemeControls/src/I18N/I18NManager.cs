/*
 * Swaps the language dictionary through ThemeManager.Replace and keeps the loaded one so the next
 * call can remove it; Current stays null until the first ApplyCulture.
 */
using System.Windows;
using Valtano.Frameworks.Theme.Themes;

namespace Valtano.Frameworks.Theme.I18N
{
    /// <summary>
    /// 语言管理：把 I18N/{语言}.xaml（界面文字）并入程序资源，替换上一种语言
    /// </summary>
    public static class I18NManager
    {
        private static ResourceDictionary currentDictionary;

        /// <summary>
        /// 当前语言，"zh-CN" 或 "en-US"
        /// </summary>
        public static string Current { get; private set; }

        public static void ApplyCulture(Application app, string culture)
        {
            currentDictionary = ThemeManager.Replace(app, currentDictionary, "I18N/" + culture + ".xaml");
            Current = culture;
        }
    }
}
