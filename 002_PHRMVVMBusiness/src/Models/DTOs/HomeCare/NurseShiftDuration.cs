/*
 * A selectable nurse shift option. IsChecked raises a property change on every assignment, even an
 * unchanged one, so bound views are told of each set.
 */
using PHR_MVVM.Business.Models.DTOs;

namespace PHR_MVVM.Business.Models.DTOs.HomeCare
{
    public class NurseShiftDuration : BaseDTOModel
    {
        public int Id { get; set; }
        public string NurseShiftName { get; set; }
        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
