/*
 * Bindable text and border colour for one basemap cell. Both setters raise PropertyChanged every
 * time they are set. The border starts as "Transparent", meaning not selected.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public class ScreenBackItemBasemapViewModel : BindableBase
    {
        private string numText = string.Empty;
        public string NumText
        {
            get
            {
                return numText;
            }
            set
            {
                numText = value;
                OnPropertyChanged("NumText");
            }
        }

        private string dropEnterBorderColor = "Transparent";
        public string DropEnterBorderColor
        {
            get
            {
                return dropEnterBorderColor;
            }
            set
            {
                dropEnterBorderColor = value;
                OnPropertyChanged("DropEnterBorderColor");
            }
        }
    }
}
