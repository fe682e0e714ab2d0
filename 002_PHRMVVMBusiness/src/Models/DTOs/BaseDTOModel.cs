using System.ComponentModel;

namespace PHR_MVVM.Business.Models.DTOs
{
    /// <summary>
    /// Base of the models that bound views observe: OnPropertyChanged raises PropertyChanged.
    /// </summary>
    public class BaseDTOModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
