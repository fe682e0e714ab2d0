/*
 * Returns an EllaVexDTOModel user together with a boolean isSocialUser flag.
 */
using PHR_MVVM.Business.Models.DTOs.Authentication;

namespace PHR_MVVM.Business.Models
{
    public class IsSocialUserModel
    {
        public EllaVexDTOModel user { get; set; }
        public bool isSocialUser { get; set; }
    }
}
