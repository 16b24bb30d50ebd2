using System.ComponentModel;

namespace USBDataViewer
{
    /// <summary>
    /// Базовый класс уведомления об изменении свойств
    /// </summary>
    public class BasePropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty or null name tells the listeners that every property changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
