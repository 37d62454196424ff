/*
 * Base for view models; a subclass calls OnPropertyChanged with the property's name after the
 * value changes.
 */
using System.ComponentModel;

namespace EvdeVex.Common.MVVM
{
    /// <summary>
    /// 视图模型基类，属性变化通知
    /// </summary>
    public class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Taking a copy first means a handler removed on another thread between the check and
            // the call cannot leave a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
