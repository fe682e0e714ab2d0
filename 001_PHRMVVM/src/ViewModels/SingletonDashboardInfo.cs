/*
 * Keeps dashboard articles, visiting doctors and nearest appointments in static fields for reuse
 * across pages. Each has its own need-update flag, and all three flags start true. Setting a flag
 * never touches the stored data, so the previous values stay readable until a Set call replaces
 * them. Each getter returns null until its matching Set has been called, and Set stores the
 * caller's reference as given, including null.
 */
using PHR_MVVM.Business.Models;
using System.Collections.Generic;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using PHR_MVVM.Business.Models.DTOs.Reservation;

namespace PHR_MVVM.ViewModels
{
    public class SingletonDashboardInfo
    {
        private static SingletonDashboardInfo _currentInstance;

        private static readonly object padlock = new object();

        private static bool articlesNeedUpdate = true;
        private static bool visitingDoctorsNeedUpdate = true;
        private static bool nearestAppointmentsNeedUpdate = true;

        private static List<ArticleDTOModel> _articleResponseModel;
        private static DoctorListResponseDTO _visitingDoctorsResponseModel;
        private static List<UserReservationDTOModel> _nearestAppointments;

        private SingletonDashboardInfo() { }

        public static SingletonDashboardInfo CurrentInstance
        {
            get
            {
                // Creates the single instance lazily under a lock so concurrent first callers
                // share it. The data sits in static fields, so every instance would see the same
                // values anyway.
                lock (padlock)
                {
                    if (_currentInstance == null)
                    {
                        _currentInstance = new SingletonDashboardInfo();
                    }

                    return _currentInstance;
                }
            }
        }
        /// <summary>
        /// Only records whether articles should be refetched; the cached list is kept as it is.
        /// </summary>
        public void SetArticlesNeedUpdateValue(bool needUpdateFromServer)
        {
            articlesNeedUpdate = needUpdateFromServer;
        }
        public bool IsArticlesNeedUpdate()
        {
            return articlesNeedUpdate;
        }
        public void SetArticles(List<ArticleDTOModel> articleResponseModel)
        {
            _articleResponseModel = articleResponseModel;
        }
        public List<ArticleDTOModel> GetArticles()
        {
            return _articleResponseModel;
        }
        /// <summary>
        /// Flag for the visiting doctors response; it is independent of the other two flags.
        /// </summary>
        public void SetVisitingDoctorsNeedUpdateValue(bool needUpdateFromServer)
        {
            visitingDoctorsNeedUpdate = needUpdateFromServer;
        }
        public bool IsVisitingDoctorsNeedUpdate()
        {
            return visitingDoctorsNeedUpdate;
        }
        /// <summary>
        /// Replaces the whole cached response object. It does not reset the visiting doctors flag,
        /// which the caller sets separately.
        /// </summary>
        public void SetVisitingDocotors(DoctorListResponseDTO visitingDoctorsResponseModel)
        {
            _visitingDoctorsResponseModel = visitingDoctorsResponseModel;
        }
        public DoctorListResponseDTO GetVisitingDoctors()
        {
            return _visitingDoctorsResponseModel;
        }
        /// <summary>
        /// Marking appointments stale leaves the old list in place; readers decide from the flag
        /// whether to reload.
        /// </summary>
        public void SetNearestAppointmentsNeedUpdateValue(bool needUpdateFromServer)
        {
            nearestAppointmentsNeedUpdate = needUpdateFromServer;
        }
        public bool IsNearestAppointmentsNeedUpdate()
        {
            return nearestAppointmentsNeedUpdate;
        }
        public void SetNearestAppointments(List<UserReservationDTOModel> nearestAppointmentsDTOs)
        {
            _nearestAppointments = nearestAppointmentsDTOs;
        }
        public List<UserReservationDTOModel> GetNearestAppointments()
        {
            return _nearestAppointments;
        }
    }
}
