/*
 * Pairs an entity name and an Id with a dynamic Data payload whose shape is known only at runtime.
 */
namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class TimelineCategoryReturnModel
    {
        public string EntityName { get; set; }
        
        public dynamic Data { get; set; }

        public long Id { get; set; }
    }
}
