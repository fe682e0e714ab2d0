/*
 * A response envelope that carries a single Data value.
 */
namespace Infrastructure.Responses
{
    public class SecondBaseResponse<T>
    {
        public T Data { get; set; }
    }
}
