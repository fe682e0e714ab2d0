/*
 * Declares an empty class BMI; it is internal by default because it has no access modifier.
 */
namespace PHR_MVVM.Models.InnerPage.Tables
{
    class BMI
    {
    }
}
