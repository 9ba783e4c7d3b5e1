/*
 * Interface of push-notification calls for a platform back end, covering registration, tags,
 * subscription, posting notifications, hashed email and location prompts. Every member returns
 * void, so GetTags and IdsAvailable deliver nothing through a return value.
 */
using System.Collections.Generic;

public interface OneSignalPlatform
{
    void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
    void RegisterForPushNotifications();
    void SendTag(string tagName, string tagValue);
    void SendTags(IDictionary<string, string> tags);
    void GetTags();
    void DeleteTag(string key);
    void DeleteTags(IList<string> keys);
    void IdsAvailable();
    void SetSubscription(bool enable);
    void PostNotification(Dictionary<string, object> data);
    void SyncHashedEmail(string email);
    void PromptLocation();
}
