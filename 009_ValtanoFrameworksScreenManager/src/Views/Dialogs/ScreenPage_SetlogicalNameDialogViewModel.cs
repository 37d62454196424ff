/*
 * Holds the dialog's title and editable name for binding. Init sets both, and Name then follows
 * the text box until the dialog copies it out on OK.
 */
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Models;
using EvdeVex.Common.LoggerManager;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    public class ScreenPage_SetlogicalNameDialogViewModel: BindableBase
    {
        private string titleTxt = string.Empty;

        public string TitleTxt
        {
            get { return titleTxt; }
            set { titleTxt = value; OnPropertyChanged("TitleTxt"); }
        }

        private string name = string.Empty;

        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        public void Init(string title, string org)
        {
            TitleTxt = title;
            // Name starts as the original so the box opens prefilled.
            Name = org; 
        }
    }
}
