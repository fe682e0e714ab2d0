/*
 * Pairs a name with a checkable flag; IsChecked goes through SetProperty, while Name is a plain
 * auto-property.
 */
namespace PHR_MVVM.Models.InnerPage
{
    public class ListOfManualAdded : BaseModel
    {
        public string Name { get; set; }

        private bool isChecked;
        public bool IsChecked
        {
            set
            {
                SetProperty(ref isChecked, value);
            }
            get
            {
                return isChecked;
            }
        }
    }
}
