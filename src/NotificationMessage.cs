/*
 * Holds a notification's text, its type (direct or scheduled), an optional display time and timing
 * counts, plus a copy constructor that copies each field.
 */
using System;

public class NotificationMessage
{
    public enum MessageType : byte
    {
        DIRECT = 0,
        SCHEDULE = 1
    };

    public NotificationMessage() {
    }

    /// <summary>
    /// notify must not be null, because its fields are read directly.
    /// </summary>
    public NotificationMessage(NotificationMessage notify)
    {
        this.Message = notify.Message;
        this.Type = notify.Type;
        this.DisplayTime = notify.DisplayTime;
        this.DisplayDuration = notify.DisplayDuration;
        this.RepeatTimes = notify.RepeatTimes;
        this.RepeatDuration = notify.RepeatDuration;
    }

    public string Message;
    public MessageType Type;
    public DateTime? DisplayTime;
    public int DisplayDuration = 8;  // display for 8 seconds
    public int RepeatTimes = 600;    // repeat times
    public int RepeatDuration = 10;  // repeat duration

    public string TAG()
    {
        return "NOTIFICATION";
    }
}
