/*
 * Bindable ID and text for one name cell. ID stays at -1 until the cell's constructor computes it.
 * Both setters raise PropertyChanged on every set, even when the value is unchanged.
 */
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public class ScreenBackItemNameViewModel : BindableBase
    {
        private int id = -1;

        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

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
    }
}
