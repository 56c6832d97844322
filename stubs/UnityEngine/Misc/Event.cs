// Stand-in for UnityEngine's GUI Event and EventType: the event the GUI code is handling, set by the host (a repaint otherwise).
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7,
        Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12
    }

    public class Event
    {
        static Event currentEvent;

        /// <summary>The event being handled: a Repaint with no key unless the host sets another (null brings the Repaint back).</summary>
        public static Event current
        {
            get { return currentEvent ?? (currentEvent = new Event()); }
            set { currentEvent = value; }
        }

        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; } = KeyCode.None;
        public char character { get; set; }
        public Vector2 mousePosition { get; set; }
        public int button { get; set; }
        public bool shift { get; set; }
        public bool control { get; set; }
        public bool alt { get; set; }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
        public void Use() { type = EventType.Used; }
    }
}
