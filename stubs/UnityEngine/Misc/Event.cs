// Stand-in for UnityEngine's GUI Event: the event the GUI code is handling, set by the host (one with no key otherwise).
namespace UnityEngine
{
    public class Event
    {
        static Event currentEvent;

        /// <summary>The event being handled: one with no key unless the host sets another (null brings that back).</summary>
        public static Event current
        {
            get { return currentEvent ?? (currentEvent = new Event()); }
            set { currentEvent = value; }
        }

        public KeyCode keyCode { get; set; } = KeyCode.None;
    }
}
