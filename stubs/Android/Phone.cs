// Stand-in for the Android phone the game runs on: Unity's player activity
// (com.unity3d.player.UnityPlayer.currentActivity), the network, notification settings and tray,
// the app icon's badge, the vibration motor, and the SDK pages shown over the game, with what a
// user does to them.
using System;
using System.Collections.Generic;

namespace Android
{
    public static class UnityPlayer
    {
        static Activity activity;
        public static JavaObject currentActivity { get { return activity ?? (activity = new Activity { javaClass = "com.unity3d.player.UnityPlayerActivity" }); } }
    }

    public class Activity : JavaObject
    {
        // Not called on the UI thread, so the task is queued for it.
        public void runOnUiThread(JavaObject action) { AndroidLooper.Post(() => Jvm.Call(action, "run")); }
    }

    // android.net.Uri
    public class AndroidUri : JavaObject
    {
        readonly string uri;
        public AndroidUri(string uri) { javaClass = "android.net.Uri"; this.uri = uri; }
        public override string toString() { return uri; }
    }

    public record PushNotification(int from, string title, string text, string imgUrl, string openUrl, long msgId);

    public static class AndroidPhone
    {
        public static readonly string deviceId = Guid.NewGuid().ToString("N").Substring(0, 12);
        public static bool online = true;
        public static string model = "Xiaomi MI 8";       // manufacturer and model, as SystemInfo.deviceModel gives them
        public static bool notificationsAllowed = true;   // the app's notification permission in the settings
        public static int badge;                          // the number on the app icon
        public static int launches;                       // times the game's launch activity was started
        public static int vibrations;                     // times the phone has vibrated
        public static int unreadSupportMessages;          // customer service replies the player has not read
        public static readonly List<PushNotification> tray = new List<PushNotification>();
        static readonly List<KeyValuePair<string, Action<bool>>> pages = new List<KeyValuePair<string, Action<bool>>>();

        // The phone restarts: settings back to their defaults, no notifications, badge or pages,
        // and the app's Java threads gone.
        public static void Reset()
        {
            online = notificationsAllowed = true;
            model = "Xiaomi MI 8";
            badge = launches = vibrations = unreadSupportMessages = 0;
            tray.Clear();
            pages.Clear();
            AndroidLooper.Clear();
        }

        // The SDK page over the game ("customer_system", "user_feedback", "reward_video"), or null.
        public static string page { get { return pages.Count > 0 ? pages[pages.Count - 1].Key : null; } }

        internal static void Open(string name, Action<bool> onClose) { pages.Add(new KeyValuePair<string, Action<bool>>(name, onClose)); }

        internal static void Close(Action<bool> onClose, bool ok)
        {
            int i = pages.FindIndex(p => p.Value == onClose);
            if (i < 0) return;
            pages.RemoveAt(i);
            onClose?.Invoke(ok);
        }

        // The back key: closes the page on top.
        public static bool Back()
        {
            if (pages.Count == 0) return false;
            Close(pages[pages.Count - 1].Value, false);
            return true;
        }

        // Sends the form of the feedback page on top, which closes it.
        public static bool SendFeedback()
        {
            if (page != "user_feedback") return false;
            Close(pages[pages.Count - 1].Value, true);
            return true;
        }

        // A push message reaches the phone.
        public static void Push(int from, string title, string text, string imgUrl, string openUrl, long msgId)
        {
            UnionSdk.push.Arrive(new PushNotification(from, title, text, imgUrl, openUrl, msgId));
        }

        // The user taps a notification in the tray; false when there is none with that id.
        public static bool Tap(long msgId)
        {
            PushNotification n = tray.Find(x => x.msgId == msgId);
            if (n == null) return false;
            tray.Remove(n);
            UnionSdk.push.Click(n);
            return true;
        }
    }
}
