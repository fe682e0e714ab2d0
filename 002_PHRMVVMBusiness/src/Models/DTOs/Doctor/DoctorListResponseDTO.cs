/*
 * Observable wrapper for a doctor-list response. List starts as an empty collection and
 * HospitalsList starts null. Replacing either one raises a property change so bound views rebind.
 */
using CustomActions.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Business.Models.DTOs.Doctor
{
    public class DoctorListResponseDTO : BaseDTOModel
    {
        public string minDate { get; set; }
        public int totalCount { get; set; }
        private ObservableCollection<DoctorDTO> _list = new ObservableCollection<DoctorDTO>();

        public ObservableCollection<DoctorDTO> List
        {
            get { return _list; }
            set
            {
                _list = value;
                OnPropertyChanged("List");
            }
        }
        private ObservableCollection<DoctorList_HospitalMenuDTOModel> _hospitalsList;

        public ObservableCollection<DoctorList_HospitalMenuDTOModel> HospitalsList
        {
            get { return _hospitalsList; }
            set
            {
                _hospitalsList = value;
                OnPropertyChanged("HospitalsList");
            }
        }
        /// <summary>
        /// showMore, minDate and totalCount are plain auto-properties, so changing them after
        /// binding raises no notification.
        /// </summary>
        public bool showMore { get; set; }
    }
}
