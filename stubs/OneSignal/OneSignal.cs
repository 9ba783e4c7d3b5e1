// Stand-in for the OneSignal push-notification SDK: only the log levels that
// src/OneSignalPlatform.cs names.
public class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }
}
