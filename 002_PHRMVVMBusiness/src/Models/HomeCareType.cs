/*
 * Describes one home care visit type: id, name, an ordering number and an action code.
 */
namespace PHR_MVVM.Business.Models
{
    public class HomeCareType 
    {
        public int Id { get; set; }
        public string VisitTypeName { get; set; }
        public int OrderNum { get; set; }
        public string ActionCode { get; set; }

    }
}
