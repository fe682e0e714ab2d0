using AutoMapper;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using PHR_MVVM.Business.Models.UserFavorites;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    /// <summary>
    /// The user's favourite doctors.
    /// </summary>
    public class UserFavoritesContext : BusinessContext
    {
        public UserFavoritesContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<List<FavDoctorDTO>> GetFavoriteDoctorsPerUser(string userId, bool isArabic)
        {
            var request = await AddHeadeToRequest(new HttpGetRequest(URI.GetFavoriteDoctorsPerUser, new { userId, isArabic }));
            return await NetworkProvider.Get<List<FavDoctorDTO>>(request);
        }

        /// <summary>
        /// Adds or removes the doctor as the model's IsFavorite says; true when the server saved it.
        /// </summary>
        public async Task<bool> UpdateUserFavoriteDoctors(UpdateFavDoctorsModel model)
        {
            var request = await AddHeadeToRequest(new HttpPostRequest(URI.UpdateUserFavoriteDoctors, model));
            return await NetworkProvider.Post<bool>(request);
        }
    }
}
