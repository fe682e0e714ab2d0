// Stand-in for Prism's event aggregator (Prism.Events): the application registers one for the classes that
// take it in their constructor.
namespace Prism.Events
{
    public interface IEventAggregator
    {
    }

    internal class EventAggregator : IEventAggregator
    {
    }
}
