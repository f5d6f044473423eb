/*
 * Pairs a text with a status; only subclasses may change either after construction.
 */
namespace Autodesk.Map.IM.DBMaintenance {
    public class Message {
        public Message(string text, Status status) {
            Text = text;
            Status = status;
        }

        public string Text { get; protected set; }

        public Status Status { get; protected set; }
    }
}
