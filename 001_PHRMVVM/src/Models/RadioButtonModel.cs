/*
 * Radio option with an image, label and parameter value; only IsChecked notifies, so toggling it
 * updates the bound view.
 */
namespace PHR_MVVM.Models
{
    public class RadioButtonModel : BaseModel
    {
        private bool _IsChecked;
        public string Image { get; set; }
        public string LabelTitle { get; set; }
        public string ParmValue { get; set; }
        public bool IsChecked
        {
            get => _IsChecked;
            set => SetProperty(ref _IsChecked , value);
        }
    }
}
