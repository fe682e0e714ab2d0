// Stands in for Plugin.Calendars: the device calendar kept in memory, one calendar "Default" holding the events added.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars.Abstractions
{
    public class Calendar
    {
        public string Name { get; set; }
        public string AccountName { get; set; }
        public string ExternalID { get; set; }
    }

    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; }
    }

    public class CalendarEvent
    {
        public string Name { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public IList<CalendarEventReminder> Reminders { get; set; }
        public string ExternalID { get; set; }
    }
}

namespace Plugin.Calendars
{
    public class CalendarsImplementation
    {
        /// <summary>
        /// This stub's device holds just this one calendar, fixed when the stub is built, whereas
        /// the plugin lists the calendars actually on the device.
        /// </summary>
        readonly List<Calendar> calendars = new List<Calendar> { new Calendar { Name = "Default", AccountName = "Default", ExternalID = "1" } };
        readonly List<KeyValuePair<Calendar, CalendarEvent>> events = new List<KeyValuePair<Calendar, CalendarEvent>>();

        /// <summary>Every event on the device, with its calendar.</summary>
        public IReadOnlyList<KeyValuePair<Calendar, CalendarEvent>> Events
        {
            get { lock (events) return events.ToArray(); }
        }

        public Task<IList<Calendar>> GetCalendarsAsync() => Task.FromResult<IList<Calendar>>(calendars.ToArray());

        /// <summary>The calendar's events that overlap start..end.</summary>
        public Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end)
        {
            // The calendar is matched here by object reference, where the plugin goes by its
            // ExternalID, so only the instance from this stub's GetCalendarsAsync finds events.
            lock (events)
                return Task.FromResult<IList<CalendarEvent>>(events.Where(e => e.Key == calendar && e.Value.Start <= end && e.Value.End >= start).Select(e => e.Value).ToList());
        }

        /// <summary>An event without an ExternalID is added (and given one); otherwise the event with that id is replaced.</summary>
        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (events)
            {
                if (calendarEvent.ExternalID == null)
                    calendarEvent.ExternalID = Guid.NewGuid().ToString("N");
                events.RemoveAll(e => e.Value.ExternalID == calendarEvent.ExternalID);
                events.Add(new KeyValuePair<Calendar, CalendarEvent>(calendar, calendarEvent));
            }
            return Task.CompletedTask;
        }
    }

    public static class CrossCalendars
    {
        public static CalendarsImplementation Current { get; } = new CalendarsImplementation();
    }
}
