/*
 * Wraps three reservation-file calls. Each builds its request from an anonymous object or a body,
 * attaches the token and language headers through AddHeadeToRequest, and returns the provider's
 * parsed reply. Listing and deleting use GET, while uploading posts an UploadFileRequestBody; the
 * Id of a listed file is what DeleteFile takes.
 */
using AutoMapper;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    /// <summary>
    /// Files (images and PDFs) attached to a reservation.
    /// </summary>
    public class UploadFileContext : BusinessContext
    {
        public UploadFileContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        /// <summary>
        /// The reservationId is passed as an anonymous object, because the address has no query
        /// placeholders.
        /// </summary>
        public async Task<List<ReservationFilesDTO>> GetReservationFiles(long reservationId)
        {
            var request = await AddHeadeToRequest(new HttpGetRequest(URI.GetReservationFiles, new { reservationId }));
            return await NetworkProvider.Get<List<ReservationFilesDTO>>(request);
        }

        public async Task<UploadFileResponseDTO> UploadFile(UploadFileRequestBody requestBody)
        {
            var request = await AddHeadeToRequest(new HttpPostRequest(URI.UploadReservationFile, requestBody));
            return await NetworkProvider.Post<UploadFileResponseDTO>(request);
        }

        /// <summary>
        /// Deletion is a GET that carries the file id, and the bool reply is passed back as it is.
        /// </summary>
        public async Task<bool> DeleteFile(int id)
        {
            var request = await AddHeadeToRequest(new HttpGetRequest(URI.DeleteReservationFile, new { id }));
            return await NetworkProvider.Get<bool>(request);
        }
    }

    public class ReservationFilesDTO
    {
        public int Id { get; set; }
        public string Path { get; set; }
        public long ReservationId { get; set; }
    }

    /// <summary>
    /// A file to attach: its content in base64 and its fileType (1 image, 2 PDF).
    /// </summary>
    public class UploadFileRequestBody
    {
        /// <summary>
        /// Holds the whole file as base64 text, so the body is about four thirds of the file size;
        /// for example, a 3 MB image sends about 4 MB.
        /// </summary>
        public string base64 { get; set; }
        public int fileType { get; set; }
        public long reservationId { get; set; }
    }

    /// <summary>
    /// The stored file's id and address.
    /// </summary>
    public class UploadFileResponseDTO
    {
        /// <summary>
        /// Nullable, so it is null when the reply sets no id, rather than 0.
        /// </summary>
        public int? ID { get; set; }
        public string Path { get; set; }
    }
}
