using AutoMapper;
using Infrastructure.Interfaces;

namespace PHR_MVVM.Business.Interfaces
{
    /// <summary>
    /// The timeline calls (sync, visits, records), which MedicalRecordContext holds.
    /// </summary>
    public class TimelineContext : MedicalRecordContext
    {
        public TimelineContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }
    }
}
