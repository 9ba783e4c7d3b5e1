// Stand-in for the OneSignal push-notification SDK: only the log level type that
// src/OneSignalPlatform.cs names.
public class OneSignal
{
    public enum LOG_LEVEL { }
}
