/*
 * Holds one meeting's identifier and display fields, plus a Select flag that starts true on every
 * new item.
 */
namespace SelvaTor
{
    public class MeetingItem
    {
        public MeetingItem()
        {
            Select = true;
        }
        public bool Select { get; set; }
        public string MeetingId { get; set; }
        public string Subject { get; set; }
        public string Organizer { get; set; }
        public string When { get; set; }
        public bool Recurring { get; set; }
    }
}
