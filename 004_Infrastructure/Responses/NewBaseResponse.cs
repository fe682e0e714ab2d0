/*
 * A response envelope with a success flag, Data and a user-facing message.
 */
namespace Infrastructure.Responses
{
    public class NewBaseResponse<T>
    {
        public bool IsSuccess { get; set; }

        public T Data { get; set; }

        public string UserErrorMessage { get; set; }
    }
}
