/*
 * View model for a state button that exposes a style number and the visibility of a selected
 * marker. Each property raises PropertyChanged on set, so bound XAML updates.
 */
using System.Collections.Generic;
using EvdeVex.Common.MVVM;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public class FontStateButtonViewModel : BindableBase
    {
        /// <summary>
        /// Starts at 0. The setter notifies even when the new value equals the old one.
        /// </summary>
        private int buttonSytleID = 0;
        public int ButtonSytleID
        {
            get { return buttonSytleID; }
            set { buttonSytleID = value; base.OnPropertyChanged("ButtonSytleID"); }
        }

        private Visibility isSelectedVisible = Visibility.Collapsed;
        public Visibility IsSelectedVisible
        {
            get { return isSelectedVisible; }
            set { isSelectedVisible = value; base.OnPropertyChanged("IsSelectedVisible"); }
        }

        public void Init(List<string> list, string selectedColor)
        { 
        
        }
    }
}
