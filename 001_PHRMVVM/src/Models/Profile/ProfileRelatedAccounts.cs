/*
 * A BaseModel subtype that adds no members of its own.
 */
using PHR_MVVM.Models;

namespace PHR_MVVM.Models.Profile
{
    public class ProfileRelatedAccounts : BaseModel
    {
    }
}
