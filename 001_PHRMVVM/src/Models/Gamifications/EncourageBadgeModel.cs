/*
 * Adds nothing to BadgeModel and gives the same badge shape a type of its own.
 */
namespace PHR_MVVM.Models.Gamifications
{
    public class EncourageBadgeModel : BadgeModel
    {
    }
}
