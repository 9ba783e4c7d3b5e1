// Stand-in for the Facebook SDK for Unity (Facebook.Unity), a sign-in service that is not rebuilt
// here. Its log-in answers with no access token (cancelled) unless a test's own call has set one
// with FB.NextAccessToken.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);
    public enum ShareDialogMode { NATIVE = 1 }

    public class AccessToken
    {
        public string TokenString { get; set; }
        public DateTime ExpirationTime { get; set; }
        public IEnumerable<string> Permissions { get; set; }
        public string UserId { get; set; }
        public DateTime? LastRefresh { get; set; }
    }

    public interface ILoginResult
    {
        AccessToken AccessToken { get; }
    }

    class LoginResult : ILoginResult
    {
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static string AppId { get { return "0"; } }
        /// <summary>Not an SDK member: the token that the next log-in answers with; null cancels it.</summary>
        public static AccessToken NextAccessToken { get; set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }
        public static void ActivateApp() { }
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken token = NextAccessToken;
            NextAccessToken = null;
            callback(new LoginResult { AccessToken = token });
        }
        public static void LogOut() { }

        public static class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }
        }
    }
}
