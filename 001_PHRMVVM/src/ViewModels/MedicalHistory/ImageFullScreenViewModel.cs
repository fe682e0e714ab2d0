/*
 * Shows a medical record attachment full screen. On arrival it takes ImagePath from the navigation
 * parameters. For a path ending in pdf or PDF, it downloads the file into a memory stream that is
 * exposed as DocStream. FileName is derived from the path for PDFs only.
 */
using AutoMapper;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using Prism.Navigation;
using System;
using System.IO;
using System.Linq;
using System.Net;



namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class ImageFullScreenViewModel : BaseViewModel
    {

        #region Fields

        private string imagePath;
        private Stream _DocStream;
        private bool _isPDF;

        #endregion Fields

        #region Contstructors

        public ImageFullScreenViewModel(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
        }

        #endregion Contstructors

        #region Privates

        /// <summary>
        /// Takes the segment after the last '^' when there is one, otherwise the segment after the
        /// last '/'. For example, "files/7/report.pdf" gives "report.pdf" and "a^b^scan.pdf" gives
        /// "scan.pdf".
        /// </summary>
        private string GetBindableName(string oName)
        {
            if (oName.Contains('^'))
            {
                var names = oName?.Split('^');

                return names?.ToList().LastOrDefault();
            }

            var nameWithLastIndex = oName?.Split('/');

            return nameWithLastIndex?.ToList().LastOrDefault();
        }

        #endregion Privates

        #region Navigation interface

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // With no connection the method returns before the base handler runs or any parameter
            // is read, so ImagePath stays unset.
            if (!CheckNetworkConnection()) return;
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("ImagePath"))
            {
                ImagePath = parameters["ImagePath"] as string;

                // Only these two exact suffixes count as PDF; a suffix such as "Pdf" is treated as
                // an image.
                if (ImagePath.EndsWith("pdf") || ImagePath.EndsWith("PDF"))
                {
                    try
                    {
                        WebClient webClient = new WebClient();

                        byte[] bytes = webClient.DownloadData(ImagePath);
                        DocStream = new MemoryStream(bytes);
                        IsPDF = true;

                    }
                    catch (Exception ex)
                    {
                        // A failed download leaves IsPDF false, so FileName stays empty.
                        LogUnhandledException(ex);
                    }
                }
                // FileName has no setter, so its change is announced here, once ImagePath and
                // IsPDF hold their final values.
                RaisePropertyChanged(nameof(FileName));
            }
        }

        #endregion Navigation interface

        #region Properties
        public string ImagePath
        {
            get => imagePath;
            set => SetProperty(ref imagePath, value);
        }
        public Stream DocStream
        {
            get => _DocStream;
            set => SetProperty(ref _DocStream, value);
        }
        public string FileName
        {
            get
            {
                if (!IsPDF) return string.Empty;
                var name = GetBindableName(ImagePath);
                return name is null ? Resource.NoFileNameTxt : name;
            }
        }

        public bool IsPDF
        {
            get => _isPDF;
            set => SetProperty(ref _isPDF, value);
        }

        #endregion Properties

        
    }
}
