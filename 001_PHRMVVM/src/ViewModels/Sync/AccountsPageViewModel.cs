/*
 * Lists the signed-in user's main and related accounts and lets one be picked before identity
 * verification. On each navigation to the page the list is rebuilt from the user singleton, or
 * from the current user alone when there are no related accounts. The active account, or the main
 * one, is then highlighted and selected. Tapping an account moves the highlight to it, and the
 * continue command passes SelectedUser on to IdentityVerificationPage.
 */
using AutoMapper;
using Prism.Commands;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Singletons;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PHR_MVVM.Views.Authentication;
using PHR_MVVM.Views.Sync;
using CustomActions.Common.Config;
using CustomActions.Common.Cache;
using PHR_MVVM.CustomComponents.Popups;

namespace PHR_MVVM.ViewModels.Sync
{
    public class AccountsPageViewModel : BaseViewModel
    {
        #region Private Variables
        /// <summary>
        /// Accounts shown on the page; the whole collection is replaced on each navigation to the
        /// page.
        /// </summary>
        private ObservableCollection<RelatedAccountResponseDTO> _users;
        private RelatedAccountResponseDTO _selectedUser;
        #endregion

        #region Public Properties
        public ObservableCollection<RelatedAccountResponseDTO> Users
        {
            get
            {
                return _users;
            }
            set
            {
                SetProperty(ref _users, value);
            }
        }

        public RelatedAccountResponseDTO SelectedUser
        {
            get
            {
                return _selectedUser;
            }
            set
            {
                SetProperty(ref _selectedUser, value);
            }
        }
        #endregion

        #region Commands
        public DelegateCommand<object> UserSelectedCommand { get; set; }
        public DelegateCommand GoToIdentityVerificationPageCommand { get; set; }
        #endregion

        #region Ctor
        public AccountsPageViewModel(IMapper mapper, INavigationService navigationService)
            : base(mapper, navigationService)
        {
            // Both commands are disabled while a navigation runs, and their exceptions go to
            // LogUnhandledException.
            UserSelectedCommand = new BaseCommandHandler<object>(UserSelectedCommandExec,
                exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            GoToIdentityVerificationPageCommand = new BaseCommandHandler(GoToIdentityVerificationPageCommandExec,
            exceptionHandler: LogUnhandledException)
            .ObservesCanExecute(() => IsNotNavigating);
        }
        #endregion

        #region Methods
        private void Initialization()
        {
            // For a user who is not logged in nothing is rebuilt, so Users keeps its previous
            // value.
            if (!IsLoggedUser) return;

            var lstUsers = SingletonUserInfo.CurrentInstance.GetRelatedUsers();
            if (lstUsers != null && lstUsers.Count > 0)
            {
                Users = new ObservableCollection<RelatedAccountResponseDTO>(lstUsers);
            }
            else
            {
                // With no related accounts the list holds only the current user.
                Users = new ObservableCollection<RelatedAccountResponseDTO>();
                Users.Add(CurrentUser);
            }

            // Every frame gets the default border first, so only one account ends up with the
            // highlight color.
            foreach (RelatedAccountResponseDTO item in Users)
            {
                item.DisplayingFrameBorderColor = "#e2f1ff";
            }

            // The active account takes the highlight; otherwise the account marked isMain does, so
            // the list needs one such entry.
            var tmpSelectedUsr = Users.FirstOrDefault(u => u.IsActiveUser);

            if (tmpSelectedUsr != null)
                tmpSelectedUsr.DisplayingFrameBorderColor = "#045dad";
            else
                Users.FirstOrDefault(a => a.isMain).DisplayingFrameBorderColor = "#045dad";

            // When no account is active, the highlighted main account becomes SelectedUser.
            SelectedUser = tmpSelectedUsr ?? Users.FirstOrDefault(a => a.isMain);
        }
        #endregion

        #region Methods
        /// <summary>
        /// obj is the tapped account. The id to match is its userId for the main account and its
        /// relatedUserId otherwise.
        /// </summary>
        private void UserSelectedCommandExec(object obj)
        {
            try
            {
                SelectedUser = (RelatedAccountResponseDTO)obj;
               
                string userId = string.Empty;
                if (SelectedUser.isMain)
                {
                    userId = SelectedUser.userId;
                }
                else
                {
                    userId = SelectedUser.relatedUserId;
                }

                foreach (RelatedAccountResponseDTO item in Users)
                {
                    item.DisplayingFrameBorderColor = "#e2f1ff";
                }

                // The first entry whose userId or relatedUserId equals that id gets the highlight;
                // any exception is logged and IsBusy is cleared.
                Users.FirstOrDefault(u => u.userId == userId || u.relatedUserId == userId).DisplayingFrameBorderColor = "#045dad";
            }
            catch (Exception exception)
            {
                IsBusy = false;
                LogUnhandledException(exception);
            }
        }

        /// <summary>
        /// Passes the current SelectedUser, which defaults to the highlighted account if nothing was
        /// picked.
        /// </summary>
        private async Task GoToIdentityVerificationPageCommandExec()
        {
            // Stays on the page when there is no network connection.
            if (!CheckNetworkConnection())
            {
                return;
            }
            var page = nameof(IdentityVerificationPage);
            var navParams = new NavigationParameters();
            navParams.Add("SelectedUser", SelectedUser);
            await NavigateToAsync(page, navParams, true, true);
        }
        #endregion     

        #region Override Methods
        /// <summary>
        /// Rebuilds the list each time the page is shown, so the selection and highlight go back to
        /// the active or main account.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            Initialization();
        }
        #endregion
    }
}
