/*
 * Picker entry for a country name, enabled unless IsEnable is set false.
 */
namespace PHR_MVVM.Models
{
    public class CountryUIPicker
    {
        public string Name { get; set; }
        public bool IsEnable { get; set; } = true;
    }
}
