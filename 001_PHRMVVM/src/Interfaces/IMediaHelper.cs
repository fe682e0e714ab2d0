namespace PHR_MVVM.Interfaces
{
    using System ;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using PHR_MVVM.Models ;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    /// <summary>
    /// Media Helper that will help us work with media like take picture or copy file by Dependency Service.
    /// </summary>
    public interface IMediaHelper
    {
        /// <summary>
        /// ProcessCompleted Event.
        /// </summary>
        event EventHandler<bool> ProcessCompleted;

        /// <summary>
        /// Add Media Files Options.
        /// </summary>
        void AddMediaOptions();

        /// <summary>
        /// Add Media Files Options with specific File Type.
        /// </summary>
        /// <param name="FileType">The file type.</param>
        void AddMediaOptions(string FileType);

        /// <summary>
        /// Take Picture From Library.
        /// </summary>
        /// <returns>Task.</returns>
        Task TakePictureFromLibrary();

        /// <summary>
        /// Take Picture From Camera.
        /// </summary>
        /// <returns>Task.</returns>
        Task TakePictureFromCamera();

        /// <summary>
        /// Delete Image File.
        /// </summary>
        /// <param name="obj">The object to be deleted.</param>
        void DeleteImageCommandExecute(object obj);

        /// <summary>
        /// Add Doc Files.
        /// </summary>
        /// <returns>Task.</returns>
        Task AddDocFiles();

        /// <summary>
        /// Delete Doc File.
        /// </summary>
        /// <param name="obj">The object to be deleted.</param>
        void DeleteDoc(object obj);

        /// <summary>
        /// Get Image Bytes.
        /// </summary>
        /// <param name="path">Image Path.</param>
        /// <returns>byte[].</returns>
        byte[] GetImageBytes(string path);

        /// <summary>
        /// Set the File Path.
        /// </summary>
        /// <param name="file">The Image file.</param>
        /// <returns>Task.</returns>
        Task setFilePath(FileResult file);

        /// <summary>
        /// SetCollections.
        /// </summary>
        /// <param name="Files">Files.</param>
        /// <param name="Docs">Docs.</param>
        void SetCollections(ObservableCollection<MediaFileUIModel> Files = null, ObservableCollection<MediaFileUIModel> Docs = null);

        /// <summary>
        /// Add Media file.
        /// </summary>
        /// <param name="file">media files.</param>
        /// <returns>Task.</returns>
        Task AddMediaFilesCommandExecute(object file);

        /// <summary>
        /// Get Media File Collection.
        /// </summary>
        /// <returns>ObservableCollection.</returns>
        ObservableCollection<MediaFileUIModel> GetMediaFileCollection();

        /// <summary>
        /// Get Doc File Collection.
        /// </summary>
        /// <returns>ObservableCollection.</returns>
        ObservableCollection<MediaFileUIModel> GetDocsFilesollection();
    }
}
