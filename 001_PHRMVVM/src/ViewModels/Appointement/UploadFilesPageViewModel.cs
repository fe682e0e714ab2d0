/*
 * Manages the files attached to one reservation. OnNavigatedTo takes the reservation from the
 * "selectedreservation" parameter and runs LoadingCommand. Loading fetches the reservation's files
 * into ReservationFiles, and ConvertFiletoMediaFile downloads each one and hands image and PDF
 * lists to the media helper. Picking a file goes through the helper's AddMediaFilesCommandExecute.
 * When the helper raises ProcessCompleted, UploadFile encodes the newest picked file as base64,
 * posts it and appends the returned entry. Deleting asks for confirmation in a popup, calls the
 * server, then removes the entry and rebuilds the helper's lists. SelectedReservation must be set
 * before loading or uploading, because both read its ReservationId.
 */
using CustomActions.Common;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Reservation;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Appointement
{
    public class UploadFilesPageViewModel: BaseViewModel
    {
        private readonly UploadFileContext _uploadFileContext;
        public string UploadFilesAgreementText
        {
            get
            {
                // Only the exact value "en" selects the English text. Every other language value
                // selects UploadMedicalFilesAr.
                if ((CustomActions.Common.Cache.ApplicationProperties.Language == "en"))
                    return CustomActions.Common.Cache.ApplicationProperties.UploadMedicalFilesEn;
                else
                    return CustomActions.Common.Cache.ApplicationProperties.UploadMedicalFilesAr;
            }
        }
        private ObservableCollection<ReservationFilesDTO> _reservationFiles;
        public ObservableCollection<ReservationFilesDTO> ReservationFiles
        {
            get => _reservationFiles;
            set => SetProperty(ref _reservationFiles, value);
        }
        private bool isPrivacyPolicyChecked;
        public bool IsPrivacyPolicyChecked
        {
            get => isPrivacyPolicyChecked;
            set => SetProperty(ref isPrivacyPolicyChecked, value);
        }
        private UserReservationUIModel _selectedReservation;
        public UserReservationUIModel SelectedReservation
        {
            get { return _selectedReservation; }
            set { SetProperty(ref _selectedReservation, value); }
        }        
        public IMediaHelper _MediaHelper { get; set; }
        public string imageBase64 { get; set; }

        public ICommand LoadingCommand { get; set; }        
        public DelegateCommand<object> SelectImageCommand { get; }        
        public DelegateCommand<object> DeleteFileFromReservationCommand { get; }
        public ICommand PrivacyPolicyCheckedCommand { get; set; }
        public UploadFilesPageViewModel(UploadFileContext uploadFileContext, AutoMapper.IMapper mapper, IMediaHelper mediaHelper, INavigationService navigationService) : base(mapper, navigationService)
        {
            _uploadFileContext = uploadFileContext;
            _MediaHelper = mediaHelper;
            // The event's bool is passed on as isPdf, so true uploads the newest document and
            // false uploads the newest image.
            _MediaHelper.ProcessCompleted += async (sender, e) => await _MediaHelper_ProcessCompleted(sender, e);
            // ObservesCanExecute disables both commands while IsNotNavigating is false. It
            // re-checks them whenever that property raises a change.
            SelectImageCommand = new BaseCommandHandler<object>(_MediaHelper.AddMediaFilesCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);           
            DeleteFileFromReservationCommand = new BaseCommandHandler<object>(DeleteFileFromReservationCommandExec, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);            
            LoadingCommand = new DelegateCommand(async () => await Loading());            
            PrivacyPolicyCheckedCommand = new DelegateCommand(() => PrivacyPolicyCheckedCommandExec());
        }

        private async Task _MediaHelper_ProcessCompleted(object sender, bool e)
        {
            await UploadFile(e);
        }

        private async Task Loading()
        {
            // Without a connection nothing loads, and IsBusy is left untouched.
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                var reservationFiles = await _uploadFileContext.GetReservationFiles(SelectedReservation.ReservationId);
                ReservationFiles = new ObservableCollection<ReservationFilesDTO>(reservationFiles);
                // Runs before IsBusy is cleared, so the busy state covers downloading every file.
                ConvertFiletoMediaFile();
                IsBusy = false;


            }
            catch (Exception exc)
            {
                IsBusy = false;
                LogUnhandledException(exc);
            }
        }

        #region Commands 
        private void PrivacyPolicyCheckedCommandExec()
        {
            IsPrivacyPolicyChecked = !IsPrivacyPolicyChecked;
        }
        #region helpers 
        private byte[] GetImageBytes(string path)
        {
            // DownloadData is synchronous, so each call blocks the calling thread until the whole
            // file has arrived.
            WebClient wc = new WebClient();
            return wc.DownloadData(path);
        }
        private string convertToBase64(string imagePath)
        {
            // Reads the local file completely into memory. A missing file throws, which UploadFile
            // catches and logs.
            byte[] imageArray = File.ReadAllBytes(imagePath);
            return Convert.ToBase64String(imageArray, 0, imageArray.Length);
        }       
        private async Task UploadFile(bool isPdf = false)
        {
            try
            {
                // The last item is the one picked most recently. An empty collection yields null,
                // and reading Path below then throws into the catch.
                var selectedImage = isPdf ? _MediaHelper.GetDocsFilesollection().LastOrDefault() : _MediaHelper.GetMediaFileCollection().LastOrDefault();
                imageBase64 = convertToBase64(selectedImage.Path);
                var requestBody = new UploadFileRequestBody();
                requestBody.base64 = imageBase64;
                // The server receives 2 for a PDF and 1 for an image.
                requestBody.fileType = isPdf ? 2 : 1;
                requestBody.reservationId = SelectedReservation.ReservationId;
                // Set only after encoding, so reading and encoding the file happen before the busy
                // indicator shows.
                IsBusy = true;
                var uploadResponse = await _uploadFileContext.UploadFile(requestBody);
                IsBusy = false;
                // A response without a path adds nothing. ID.Value throws if the response has no
                // ID, and that also ends in the catch.
                if (uploadResponse != null && !string.IsNullOrEmpty(uploadResponse.Path))
                {
                    if (ReservationFiles == null)
                    {
                        ReservationFiles = new ObservableCollection<ReservationFilesDTO>();
                    }
                    // The returned remote path is kept, as in the server list, so the helper
                    // collections can be rebuilt from it.
                    ReservationFiles.Add(new ReservationFilesDTO { Id = uploadResponse.ID.Value, Path = uploadResponse.Path, ReservationId = SelectedReservation.ReservationId });
                }
            }
            catch (Exception exc)
            {
                IsBusy = false;
                LogUnhandledException(exc);
            }
        }
        #endregion
        #endregion
        #region Test 

        private async Task DeleteFileFromReservationCommandExec(object obj)
        {
            // Anything other than a ReservationFilesDTO, including null, is ignored without
            // showing a popup.
            if (obj == null || !(obj is ReservationFilesDTO)) return;

            // The popup is pushed without animation. Its cancel button pops only this dialog and
            // leaves the file in place. Its delete button first closes every open popup, then runs
            // the deletion.
            await PopupNavigation.Instance.PushAsync(new PopupDialog
            {
                PopupDialogTitle = Resource.ConfirmationMsgTitle,
                MsgBody = Resource.confirmationMsg,
                ActionButtonText = Resource.Delete,
                CancelButtonText = Resource.No,
                CancelButtonCommand = new DelegateCommand(async () => await PopupNavigation.Instance.PopAsync(true)),
                ActionButtonCommand = new DelegateCommand(async () =>
                {

                    await PopupNavigation.Instance.PopAllAsync(true);
                    IsBusy = true;
                    bool result = false;
                    try
                    {
                        var file = obj as ReservationFilesDTO;
                        // Entries with an id of zero or below are never sent for deletion.
                        if (file.Id <= 0) return;
                      
                        IsBusy = true;
                        bool isDeleted = await _uploadFileContext.DeleteFile(file.Id);
                        IsBusy = false;
                        if (isDeleted)
                        {
                            ReservationFiles.Remove(file);
                            // Rebuilding the helper lists downloads every remaining file again, so
                            // the cost of a delete grows with the number of files left.
                            ConvertFiletoMediaFile();
                        }

                    }
                    catch (Exception exc)
                    {
                        IsBusy = false;
                        LogUnhandledException(exc);

                    }

                    if (result)
                    {
                        ShowAnimationOverlay = true;
                        ShowAnimationOverlay = false;
                        IsBusy = false;
                    }
                    else
                    { IsBusy = false; }

                })

            }, false);

        }

        #endregion

        private void ConvertFiletoMediaFile()
        {
            ObservableCollection<MediaFileUIModel> medicalFileList = new ObservableCollection<MediaFileUIModel>();
            ObservableCollection<MediaFileUIModel> pdfFileList = new ObservableCollection<MediaFileUIModel>();

            foreach (var item in ReservationFiles)
            {
                // The check looks only at how the path ends, in three casings. ".../report.pdf" or
                // "SCAN.PDF" goes to the PDF list, while "scan.jpg" or "x.pDf" goes to the image
                // list.
                bool isPdfFile = item.Path.EndsWith("Pdf") || item.Path.EndsWith("pdf") || item.Path.EndsWith("PDF");
                byte[] imageByte = GetImageBytes(item.Path);

                // Each entry gets its own stream over the downloaded bytes, alongside the bytes
                // themselves in ImagesBytes.
                var imageEditableStream = new MemoryStream(imageByte);
                if (isPdfFile)
                {
                    // DocName is the file-name part of the path, e.g. "report.pdf" for
                    // ".../files/report.pdf".
                    pdfFileList.Add(new MediaFileUIModel { Path = item.Path, FileType = nameof(MediaFileType.Documents), DocName = Path.GetFileName(item.Path), ImageStream = imageEditableStream, ImagesBytes = imageByte });
                }
                else
                {
                    medicalFileList.Add(new MediaFileUIModel { Path = item.Path, FileType = nameof(MediaFileType.Image), DocName = Path.GetFileName(item.Path), ImageStream = imageEditableStream, ImagesBytes = imageByte });
                }
            }
            // Both lists are built fresh on every call and passed to the helper together.
            _MediaHelper.SetCollections(medicalFileList, pdfFileList);

        }
        #region -Overrides-
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters != null)
            {

                if (parameters.ContainsKey("selectedreservation"))
                {
                    SelectedReservation = parameters.GetValue<UserReservationUIModel>("selectedreservation");

                }

            }

            // The command's async lambda runs Loading until its first incomplete await and then
            // returns. So base.OnNavigatedTo runs while the fetch is still in flight.
            LoadingCommand.Execute(null);
            base.OnNavigatedTo(parameters);
        }
        #endregion
    }
}
