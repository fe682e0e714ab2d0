/*
 * A response envelope that carries a single Data value.
 */
namespace Infrastructure.Responses
{
    public class BaseResponse_<T>
    {
        public T Data { get; set; }
    }
}
