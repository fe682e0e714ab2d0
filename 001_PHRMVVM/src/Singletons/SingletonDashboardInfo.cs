/*
 * Caches three dashboard data sets in one lazily created shared instance: articles, visiting
 * doctors and nearest appointments. The dashboard can then skip server calls when nothing has
 * changed. Each set has its own need-update flag, which starts true and is changed only by its
 * setter. Unlike the other cache singletons, setting a flag here never clears the stored data, so
 * the old response stays readable until it is replaced. Stored responses are kept by reference in
 * static fields and are null until first set.
 */
using PHR_MVVM.Business.Models.DTOs.Article;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using System.Collections.Generic;

namespace PHR_MVVM.Singletons
{
    public class SingletonDashboardInfo
    {
        //Singleton Code
        private static readonly object padlock = new object();
        private static SingletonDashboardInfo _currentInstance;
        public static SingletonDashboardInfo CurrentInstance
        {
            get
            {

                // Locking around the null check means concurrent first calls create only one
                // instance.
                lock (padlock)
                {
                    if(_currentInstance == null)
                    {
                        _currentInstance = new SingletonDashboardInfo();
                    }

                    return _currentInstance;
                }
            }
        }
        private SingletonDashboardInfo()
        {}

        /// <summary>
        /// Starts true so a caller checking the flag on first use sees that nothing is cached yet.
        /// </summary>
        private static bool articlesNeedUpdate = true;

        private static bool visitingDoctorsNeedUpdate = true;

        private static bool nearestAppointmentsNeedUpdate = true;

        /// <summary>
        /// Only records the flag; the cached article response stays as it is.
        /// </summary>
        public void SetArticlesNeedUpdateValue(bool needUpdateFromServer)
        {
            articlesNeedUpdate = needUpdateFromServer;
        }
        public bool IsArticlesNeedUpdate()
        {
            return articlesNeedUpdate;
        }
        private static ArticleResponseModel _articleResponseModel;
        public void SetArticles(ArticleResponseModel articleResponseModel)
        {
            _articleResponseModel = articleResponseModel;
        }
        public ArticleResponseModel GetArticles()
        {
            return _articleResponseModel;
        }


        /// <summary>
        /// Like the other flag setters in this class, this leaves _visitingDoctorsResponseModel
        /// untouched whether the flag is raised or lowered.
        /// </summary>
        public void SetVisitingDoctorsNeedUpdateValue(bool needUpdateFromServer)
        {
            visitingDoctorsNeedUpdate = needUpdateFromServer;
        }
        public bool IsVisitingDoctorsNeedUpdate()
        {
            return visitingDoctorsNeedUpdate;
        }
        private static DoctorListResponseDTO _visitingDoctorsResponseModel;
        public void SetVisitingDocotors(DoctorListResponseDTO visitingDoctorsResponseModel)
        {
            _visitingDoctorsResponseModel = visitingDoctorsResponseModel;
        }
        public DoctorListResponseDTO GetVisitingDoctors()
        {
            return _visitingDoctorsResponseModel;
        }



        public void SetNearestAppointmentsNeedUpdateValue(bool needUpdateFromServer)
        {
            nearestAppointmentsNeedUpdate = needUpdateFromServer;
        }
        public bool IsNearestAppointmentsNeedUpdate()
        {
            return nearestAppointmentsNeedUpdate;
        }
        private static List<UserReservationDTOModel> _nearestAppointments;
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
