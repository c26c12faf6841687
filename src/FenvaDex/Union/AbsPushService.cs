/*
 * The push service of the SDK (AndroidPushService on Android). The game sets the static
 * callbacks, which get a notification's click or arrival as an entity holding what Java sent.
 * The Android_ calls are Android only, so the base versions do nothing.
 */
using System;
using UnityEngine;

namespace FenvaDex.Union
{
    public abstract class AbsPushService
    {
        public static Action<NotifyClickCallbackEntity> Android_Notification_Click_Callback;
        public static Action<PushArriveCallbackEntity> Android_Push_Message_Arrive_Callback;

        public virtual void InitAndroidCallbackFinish() { }
        public abstract bool Android_NotificationPermissionEnable();
        public abstract void SetRedBadgeNumber(int badgeNumber);
        public virtual void Android_EnableRedBadgeWithDefaultStrategy(bool enable) { }
        public virtual void Android_StartLaunchActivity() { }
    }

    public class NotifyClickCallbackEntity
    {
        public AndroidJavaObject context;
        public int from;
        public string title;
        public string text;
        public string imgUrl;
        public AndroidJavaObject uri;
        public long msgId;
    }

    public class PushArriveCallbackEntity
    {
        public AndroidJavaObject context;
        public int from;
        public string title;
        public string text;
        public string imgUrl;
        public string openUrl;
        public long msgId;
    }
}
