/*
 * Extends Diagnose with an ICD code and name, bilingual ICD names and a numeric DiagnoseID, and
 * inherits every Diagnose field.
 */
namespace PHR_MVVM.Models.InnerPage.Tables
{
    public class DiagnoseICD: Diagnose
    {
        public string icdCodeICDNamearName { get; set; }
        public string icdCodeICDNameenName { get; set; }
        public long DiagnoseID { get; set; }
        public string ICDName { get; set; }
        public string ICDCode { get; set; }
    }
}
