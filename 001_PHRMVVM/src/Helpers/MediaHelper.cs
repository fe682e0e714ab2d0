/*
 * Collects images and PDF documents for upload in a view model, checking file counts against
 * configured limits and keeping a running byte total for images. AddMediaOptions builds the picker
 * options, and AddMediaFilesCommandExecute routes the chosen one to camera, gallery or document
 * picking after a permission request. Each accepted file goes into MediaFiles or DocsFiles and
 * raises ProcessCompleted, with true for PDFs. Adds and deletes recompute EnableAddImages and
 * EnableAddDocs, which feed back into the enabled state of the options. SetCollections seeds files
 * already chosen, and the get methods return the live collections.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomComponents.Popups.XStatePopUp;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static PHR_MVVM.Theme.FACodes;

namespace PHR_MVVM.Helpers
{
    public class MediaHelper : BaseViewModel, IMediaHelper
    {
        /// <summary>
        /// These start values are replaced in the constructor; when parsing fails, TryParse writes
        /// 0 and the fallback then sets 1.
        /// </summary>
        private int maxNumberOfImages = 4;
        private int maxNumberOfDoc = 1;
        /// <summary>
        /// This limit is in megabytes and is compared as value * 1000000 bytes; a parse failure
        /// leaves 0, so any non-empty PDF exceeds it.
        /// </summary>
        private int MaxSizePerAllUploadedDocs;
        /// <summary>
        /// This limit is in megabytes, like the documents limit; with 0, any non-empty image
        /// exceeds the total.
        /// </summary>
        private int MaxSizePerAllUploadedImages;
        /// <summary>
        /// Holds the summed byte length of the images in MediaFiles. It goes up on add and down on
        /// delete, and its setter raises no change notification.
        /// </summary>
        private double _MediaFilesSizeLength;
        private ObservableCollection<MediaFileUIModel> mediaFiles = new ObservableCollection<MediaFileUIModel>();
        private ObservableCollection<MediaFileUIModel> _DocsFiles = new ObservableCollection<MediaFileUIModel>();
        private ObservableCollection<PickerUiOptions> options;
        private bool enableAddImages = true;
        private bool _EnableAddDocs = true;
        private bool _GifPopVisible = false;
        private bool _FileTypePopVisible = false;
        private bool visiblePickerFiletype;

        public double MediaFilesSizeLength
        {
            get { return _MediaFilesSizeLength; }
            set { _MediaFilesSizeLength = value; }
        }

        public ObservableCollection<PickerUiOptions> Options
        {
            get { return options; }
            set { SetProperty(ref options, value); }
        }

        public ObservableCollection<MediaFileUIModel> MediaFiles
        {
            get { return mediaFiles; }

            set
            { SetProperty(ref mediaFiles, value); }
        }

        public ObservableCollection<MediaFileUIModel> DocsFiles
        {
            get { return _DocsFiles; }

            set { SetProperty(ref _DocsFiles, value); }
        }

        public bool EnableAddImages
        {
            get { return enableAddImages; }

            set
            {
                SetProperty(ref enableAddImages, value);
            }
        }

        public bool EnableAddDocs
        {
            get { return _EnableAddDocs; }

            set { SetProperty(ref _EnableAddDocs, value); }
        }

        public bool GifPopVisible
        {
            get { return _GifPopVisible; }
            set { SetProperty(ref _GifPopVisible, value); }
        }

        public bool FileTypePopVisible
        {
            get { return _FileTypePopVisible; }
            set { SetProperty(ref _FileTypePopVisible, value); }
        }

        public bool VisiblePickerFiletype
        {
            get { return visiblePickerFiletype; }
            set { SetProperty(ref visiblePickerFiletype, value); }
        }

        public event EventHandler<bool> ProcessCompleted;

        public MediaHelper(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            DefaultValues();
        }

        private void DefaultValues()
        {
            if (!int.TryParse(ApplicationProperties.MaximumNumberOfUploadedImages, out maxNumberOfImages))
                maxNumberOfImages = 1;

            if (!int.TryParse(ApplicationProperties.MaximumNumberOfUploadedDocs, out maxNumberOfDoc))
                maxNumberOfDoc = 1;

            if (!int.TryParse(ApplicationProperties.MaximumAcceptableSizePerAllUploadedDocs, out MaxSizePerAllUploadedDocs))
                MaxSizePerAllUploadedDocs = 0;

            if (!int.TryParse(ApplicationProperties.MaximumAcceptableSizePerAllUploadedImages, out MaxSizePerAllUploadedImages))
                MaxSizePerAllUploadedImages = 0;

            // At construction both collections are empty, so adding stays enabled unless a limit
            // parsed as 0.
            EnableAddImages = MediaFiles?.Count != maxNumberOfImages;
            EnableAddDocs = DocsFiles?.Count != maxNumberOfDoc;
        }

        /// <summary>
        /// With a null FileType all three options follow the current enable flags. With "image" or
        /// "Doc", only the matching kind can be enabled, and the other kind is disabled without a
        /// message. Example: FileType "image" and EnableAddImages false disables camera and gallery
        /// with the MaxImage message, and disables PDF with no message.
        /// </summary>
        public void AddMediaOptions(string FileType)
        {
            if (FileType == null)
            {
                Options = new ObservableCollection<PickerUiOptions>();
                Options.Add(new PickerUiOptions { Name = Resource.FromCamera, Icon = ImageSource.FromFile("CameraIcon.png"), IsEnable = EnableAddImages, StateMsg = EnableAddImages ? null : Resource.MaxImage });
                Options.Add(new PickerUiOptions { Name = Resource.FromGallery, Icon = ImageSource.FromFile("uploadPicture.png"), IsEnable = EnableAddImages, StateMsg = EnableAddImages ? null : Resource.MaxImage });
                Options.Add(new PickerUiOptions { Name = Resource.PdfFile, Icon = ImageSource.FromFile("pdf.png"), IsEnable = EnableAddDocs, StateMsg = EnableAddDocs ? null : Resource.MaxPdf });
            }
            else
            {

                Options = new ObservableCollection<PickerUiOptions>();
                Options.Add(new PickerUiOptions { Name = Resource.FromCamera, Icon = ImageSource.FromFile("CameraIcon.png"), IsEnable = FileType == "image" && EnableAddImages, StateMsg = FileType == "Doc" || EnableAddImages ? null : Resource.MaxImage });
                Options.Add(new PickerUiOptions { Name = Resource.FromGallery, Icon = ImageSource.FromFile("uploadPicture.png"), IsEnable = FileType == "image" && EnableAddImages, StateMsg = FileType == "Doc" || EnableAddImages ? null : Resource.MaxImage });
                Options.Add(new PickerUiOptions { Name = Resource.PdfFile, Icon = ImageSource.FromFile("pdf.png"), IsEnable = FileType == "Doc" && EnableAddDocs, StateMsg = FileType == "image" || EnableAddDocs ? null : Resource.MaxPdf });

            }
        }

        /// <summary>
        /// This overload offers only camera and gallery, sets no enabled state or message, and
        /// overrides the configured image limit with 2 for later picks.
        /// </summary>
        public void AddMediaOptions()
        {
            Options = new ObservableCollection<PickerUiOptions>();
            Options.Add(new PickerUiOptions { Name = Resource.FromCamera, Icon = ImageSource.FromFile("CameraIcon.png") });
            Options.Add(new PickerUiOptions { Name = Resource.FromGallery, Icon = ImageSource.FromFile("uploadPicture.png") });

            maxNumberOfImages = 2;
        }

        /// <summary>
        /// Routing compares the option's Name with the localized resource strings, so e must be a
        /// PickerUiOptions built from those resources; any other object makes the as-cast null and
        /// .Name throws.
        /// </summary>
        public async Task AddMediaFilesCommandExecute(object e)
        {
            switch ((e as PickerUiOptions).Name)
            {
                case var name when name == Resource.FromCamera:
                    await TakePictureFromCamera();
                    break;

                case var name when name == Resource.FromGallery:
                    bool HasPermission;
                    // Android asks for storage read permission and other platforms for photo
                    // library access.
                    if (Device.RuntimePlatform == Device.Android)
                        HasPermission = await RequestPermission<Permissions.StorageRead>();
                    else
                        HasPermission = await RequestPermission<Permissions.Photos>();

                    if (HasPermission)
                        await TakePictureFromLibrary();
                    break;

                case var name when name == Resource.PdfFile:
                    await AddDocFiles();
                    break;
            }
        }

        public async Task TakePictureFromLibrary()
        {
            IsBusy = true;
            // MaximumImagesCount limits how many photos the native picker lets the user select.
            var mediaImage = await CrossMedia.Current.PickPhotosAsync(new PickMediaOptions
            {
                CompressionQuality = 40,
                RotateImage = false,
                PhotoSize = PhotoSize.Full,
                ModalPresentationStyle = MediaPickerModalPresentationStyle.OverFullScreen,
                SaveMetaData = false
            }, new MultiPickerOptions
            {
                MaximumImagesCount = maxNumberOfImages
            });
            if (mediaImage == null)
            {
                IsBusy = false;
                return;
            }
            // Example: with a limit of 4 and 6 photos picked, RemoveRange(3, 2) drops indexes 3
            // and 4. That leaves indexes 0, 1, 2 and 5.
            if (mediaImage?.Count > maxNumberOfImages)
            {
                mediaImage.RemoveRange(maxNumberOfImages - 1, mediaImage.Count - maxNumberOfImages);
            }
            foreach (var item in mediaImage)
            {
                // A GIF is detected by the endings of Path or AlbumPath. It is skipped and a popup
                // is shown, and the loop goes on to the next item.
                if (item.Path.EndsWith("Gif") || item.Path.EndsWith("gif") || item.AlbumPath.EndsWith("GIF") || item.AlbumPath.EndsWith("gif"))
                {
                    await ShowGifPopup();
                }
                else
                {
                    // The count includes images added by earlier picks, so the loop stops as soon
                    // as the collection reaches the limit.
                    if (MediaFiles.Count == maxNumberOfImages)
                        break;

                    var bytes = GetImageBytes(item.Path);
                    if (bytes != null)
                    {
                        MediaFilesSizeLength += bytes.Length;
                    }
                    // Example: with a 5 MB limit the cap is 5,000,000 bytes. A total of 4,800,000
                    // plus a 300,000-byte image gives 5,100,000. That image's bytes are taken back
                    // out, the popup is shown and the rest of the selection is skipped.
                    if (MediaFilesSizeLength > MaxSizePerAllUploadedImages * 1000000)
                    {
                        EventsHelper.TrackEvent("Timeline_Upload_MaxSizeReached");
                        MediaFilesSizeLength -= bytes.Length;
                        await ShowMaxSizePopup(MediaFileType.Image);
                        break;
                    }

                    // ImageStream is opened once here, while the imageSource lambda opens a fresh
                    // stream each time the image is loaded.
                    MediaFiles.Add(new MediaFileUIModel { Path = item.Path, PreviewPath = item.AlbumPath, ImageStream = item.GetStream(), ImagesBytes = bytes, imageSource = ImageSource.FromStream(() => { return item.GetStream(); }) });
                    RaisePropertyChanged("MediaFiles");
                    // ProcessCompleted fires once for each added image, with false.
                    OnProcessCompleted();
                }

            }
            EnableAddImages = MediaFiles.Count != maxNumberOfImages;
            IsBusy = false;
        }

        /// <summary>
        /// Adds at most one photo. The count limit is applied only through EnableAddImages, which
        /// AddMediaOptions uses to enable the camera option.
        /// </summary>
        public async Task TakePictureFromCamera()
        {
            // If the permission request yields false, nothing is taken and the flags are left
            // unchanged.
            if (!await RequestPermission<Permissions.Camera>())
                return;

            var mediaImage = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                SaveMetaData = true,
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full,
                CompressionQuality = 40
            });
            if (mediaImage == null)
                return;

            var bytes = GetImageBytes(mediaImage.Path);
            if (bytes != null)
            {
                MediaFilesSizeLength += bytes.Length;
            }

            // This is the same running-total rule as the gallery: the photo is rejected if it
            // would push the total past the cap, and its bytes are taken back out.
            if (MediaFilesSizeLength > MaxSizePerAllUploadedImages * 1000000)
            {
                EventsHelper.TrackEvent("Timeline_Upload_MaxSizeReached");
                MediaFilesSizeLength -= bytes.Length;
                await ShowMaxSizePopup(MediaFileType.Image);
            }
            else
            {
                MediaFiles.Add(new MediaFileUIModel { Path = mediaImage.Path, PreviewPath = mediaImage.AlbumPath, ImageStream = mediaImage.GetStream(), ImagesBytes = bytes, imageSource = ImageSource.FromStream(() => { return mediaImage.GetStream(); }) });
                RaisePropertyChanged("MediaFiles");
                OnProcessCompleted();
            }
            EnableAddImages = MediaFiles.Count != maxNumberOfImages;
        }

        /// <summary>
        /// The message adds the configured megabyte figure and then the unit text. OK pops the top
        /// popup.
        /// </summary>
        private async Task ShowMaxSizePopup(MediaFileType type)
        {
            var msg = type == MediaFileType.Image
                ? Resource.ImageErrorSizeMsg + MaxSizePerAllUploadedImages.ToString()
                : Resource.PdfErrorSizeMsg + MaxSizePerAllUploadedDocs.ToString();

            var popup = new XStatePopUp()
            {
                PopUpStateTitle = type == MediaFileType.Image ? Resource.ImageErrorSizeTitle : Resource.PdfErrorSizeTitle,
                PopUpHasCloseBtn = false,
                PopUpStateIconColor = Color.White,
                PopUpStateIconCode = FACodes.InfoCircle,
                PopUpStateBtnLabel = Resource.Ok,
                PopUpStateMsg = $"{msg}{Resource.MegaByteTxt}",
                PopUpStateBtnCommand = new Command(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                })
            };
            await PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// GifPopVisible means a selection with several GIFs shows a single popup; it is cleared
        /// when OK closes that popup.
        /// </summary>
        private async Task ShowGifPopup()
        {
            if (!GifPopVisible)
            {
                GifPopVisible = true;
                var popup = new XStatePopUp()
                {
                    PopUpStateTitle = Resource.ImageTypesOnlyTitle,
                    PopUpHasCloseBtn = false,
                    PopUpStateIconColor = Color.White,
                    PopUpStateIconCode = FACodes.InfoCircle,
                    PopUpStateBtnLabel = Resource.Ok,
                    PopUpStateMsg = Resource.ImageOnlyMsg,
                    PopUpStateBtnCommand = new Command(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync();
                        GifPopVisible = false;
                    })
                };
                await PopupNavigation.Instance.PushAsync(popup);
            }

        }

        /// <summary>
        /// FileTypePopVisible keeps the PDF-only popup from stacking, in the same way as the GIF
        /// popup.
        /// </summary>
        private async Task ShowPdfOnlyPopup()
        {
            if (!FileTypePopVisible)
            {
                FileTypePopVisible = true;
                var popup = new XStatePopUp()
                {
                    PopUpStateTitle = Resource.PdfOnlyTitle,
                    PopUpHasCloseBtn = false,
                    PopUpStateIconColor = Color.White,
                    PopUpStateIconCode = FACodes.InfoCircle,
                    PopUpStateBtnLabel = Resource.Ok,
                    PopUpStateMsg = Resource.PdfOnlyMsg,
                    PopUpStateBtnCommand = new Command(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync();
                        FileTypePopVisible = false;
                    })
                };
                await PopupNavigation.Instance.PushAsync(popup);
            }
        }
        /// <summary>
        /// Re-reads the file from its path to learn how many bytes to subtract from the total;
        /// adding is re-enabled whenever the count drops below the limit.
        /// </summary>
        public void DeleteImageCommandExecute(object obj)
        {
            if (obj is MediaFileUIModel)
            {
                var media = obj as MediaFileUIModel;
                var bytes = GetImageBytes(media.Path);
                if (bytes != null)
                {
                    MediaFilesSizeLength -= bytes.Length;
                }
                MediaFiles.Remove(obj as MediaFileUIModel);
                EnableAddImages = MediaFiles.Count < maxNumberOfImages;
            }
        }
        /// <summary>
        /// The picker filters by platform type ids, and the file name extension is then checked as
        /// a second gate before the file is copied.
        /// </summary>
        public async Task AddDocFiles()
        {
            if (!await RequestPermission<Permissions.StorageRead>())
                return;

            FilePickerFileType customFileType =
                      new FilePickerFileType(
                          new Dictionary<DevicePlatform, IEnumerable<string>>
                              {
                                        { DevicePlatform.iOS, new[] { "com.adobe.pdf"} },
                                        { DevicePlatform.Android, new[] {"application/pdf"} },
                              });
            var result = await FilePicker.PickAsync(new PickOptions { FileTypes = customFileType });
            if (result == null)
                return;
            // EndsWith is case-sensitive, so only names ending "pdf" or "PDF" pass; "report.Pdf"
            // gets the PDF-only popup.
            if (!(result.FileName.EndsWith("PDF") || result.FileName.EndsWith("pdf")))
            {
                await ShowPdfOnlyPopup();
                return;
            }

            if (DocsFiles == null)
                DocsFiles = new ObservableCollection<MediaFileUIModel>();
            await setFilePath(result);
        }
        /// <summary>
        /// Copies the picked file into the app cache directory under its own name, then checks the
        /// size of that copy.
        /// </summary>
        public async Task setFilePath(FileResult file)
        {
            // File.Create truncates any existing file, so a second pick with the same name
            // overwrites the earlier cached copy.
            string newFile = Path.Combine(FileSystem.CacheDirectory, file.FileName);
            using (var stream = await file.OpenReadAsync())
            {
                // The picked stream is closed here; ImageStream reopens the cached copy below.
                using (var newStream = File.Create(newFile))
                {
                    await stream.CopyToAsync(newStream);
                }


            }
            // Documents are checked one file at a time against the limit, not as a running total
            // like images.
            var fileSize = GetImageBytes(newFile)?.Length;
            // Example: with a 2 MB limit the cap is 2,000,000 bytes, so a 2,500,000-byte PDF is
            // rejected with the popup and its cached copy is left in place.
            if (fileSize > MaxSizePerAllUploadedDocs * 1000000)
            {
                await ShowMaxSizePopup(MediaFileType.PDF);
            }
            else
            {
                // ImageStream is an open read stream on the cached copy, and the caller receives
                // it through the model.
                DocsFiles?.Add(new MediaFileUIModel { Path = newFile, ImageStream = File.OpenRead(newFile), DocName = file.FileName });
                // true marks this completion as a PDF for ProcessCompleted handlers.
                OnProcessCompleted(true);
                EnableAddDocs = DocsFiles?.Count != maxNumberOfDoc;
            }
        }

        /// <summary>
        /// Removing a document leaves the image byte total alone, because only images feed
        /// MediaFilesSizeLength.
        /// </summary>
        public void DeleteDoc(object obj)
        {
            if (obj is MediaFileUIModel)
            {
                DocsFiles?.Remove(obj as MediaFileUIModel);
                EnableAddDocs = DocsFiles.Count < maxNumberOfDoc;
            }
        }

        /// <summary>
        /// Reads the whole file at path into memory; the result serves both size accounting and
        /// ImagesBytes.
        /// </summary>
        public byte[] GetImageBytes(string path)
        {
            WebClient client = new WebClient();
            return client.DownloadData(path);
        }

        /// <summary>
        /// MediaFiles takes the given collection by reference. A null Files leaves MediaFiles and
        /// the byte total unchanged, and a null Docs becomes a fresh empty collection.
        /// </summary>
        public void SetCollections(ObservableCollection<MediaFileUIModel> Files = null, ObservableCollection<MediaFileUIModel> Docs = null)
        {
            if (Files != null)
            {
                MediaFiles = Files;
                if (Files != null && Files.Count > 0)
                {
                    // This task is not awaited, so SetCollections returns before the sizes are
                    // added, and the total can lag behind for a short time.
                    Task.Run(() =>
                    {
                        foreach (var item in Files)
                        {
                            var bytes = GetImageBytes(item.Path);
                            if (bytes != null)
                            {
                                MediaFilesSizeLength += bytes.Length;
                            }
                        }
                    });
                }
            }
            DocsFiles = Docs != null ? Docs : new ObservableCollection<MediaFileUIModel>();

            // Images use < against the limit, while documents use != as elsewhere in this class.
            EnableAddImages = MediaFiles.Count < maxNumberOfImages;
            EnableAddDocs = DocsFiles?.Count != maxNumberOfDoc;
        }

        /// <summary>
        /// Returns the live collection, so the caller and this helper see the same adds and
        /// removals.
        /// </summary>
        public ObservableCollection<MediaFileUIModel> GetMediaFileCollection()
        {
            return MediaFiles;
        }

        public ObservableCollection<MediaFileUIModel> GetDocsFilesollection()
        {
            return DocsFiles;
        }

        /// <summary>
        /// IsPdf tells handlers whether the completed add was a document (true) or an image
        /// (false).
        /// </summary>
        protected virtual void OnProcessCompleted(bool IsPdf = false)
        {
            ProcessCompleted?.Invoke(this, IsPdf);
        }
    }
}
