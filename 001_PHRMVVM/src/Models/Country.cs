/*
 * Plain country record with id, name, image and code.
 */
namespace PHR_MVVM.Models
{
    public class Country
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string Code { get; set; }
    }
}
