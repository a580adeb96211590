/*
 * Holds one meeting's identifier, subject, organizer, time text and recurrence flag, with a
 * selection flag that the constructor sets to true.
 */
namespace ZTerm
{
    public class MeetingItem
    {
        public MeetingItem()
        {
            this.Select = true;
        }

        public bool Select { get; set; }
        public string MeetingId { get; set; }
        public string Subject { get; set; }
        public string Organizer { get; set; }
        public string When { get; set; }
        public bool Recurring { get; set; }
    }
}
