/*
 * The envelope ReadResult unwraps to Result; failed responses carry only StatusCode.
 */
using System.Net;

namespace Infrastructure.Responses
{
    public class BaseResponse<T>
    {
        public HttpStatusCode StatusCode { get; set; }

        public T Result { get; set; }
    }
}
