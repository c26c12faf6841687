/*
 * Bridges the Java push service. It fetches the service object once, registers click and arrival
 * listeners, and forwards permission checks, app icon badge numbers and a launch-activity request
 * to Java with the current activity. The listeners copy every argument of a Java notification
 * event into an entity object and post the static AbsPushService callback through UnityDispatcher.
 * Listeners are attached only in InitAndroidCallbackFinish, so that call is needed before click or
 * arrival events can reach C#.
 */
using UnityEngine;
using FenvaDex.Union;
namespace FenvaDex.Union
{
    public class AndroidPushService : AbsPushService
    {
        /// <summary>
        /// The Java push service object shared by all members. It is fetched in the constructor, so
        /// every method relies on it being non-null.
        /// </summary>
        private AndroidJavaObject PushServiceJavaObject;
        public AndroidPushService()
        {
            PushServiceJavaObject = AndroidObjectFactory.LGSDK.CallStatic<AndroidJavaObject>("getPushService");
        }

        public override void InitAndroidCallbackFinish()
        {
            base.InitAndroidCallbackFinish();
            // Both listeners are set together, and each call passes new proxies, so calling this
            // method again registers fresh ones.
            PushServiceJavaObject.Call("setOnPushClickListener", new OnNotificationClickListener("com.ss.union.sdk.push.callback.OnNotificationClickListener"));
            PushServiceJavaObject.Call("setOnPushArriveListener",new OnPushMessageArriveListener("com.ss.union.sdk.push.callback.OnPushMessageArriveListener"));
        }

        /// <summary>
        /// 此方法用于判断amdoid是否打开了通知权限
        /// </summary>
        /// <returns></returns>
        public override bool Android_NotificationPermissionEnable()
        {
            // Returns whatever boolean the Java check gives for the current activity. Nothing is
            // cached, so each call crosses into Java.
            return this.PushServiceJavaObject.Call<bool>("notificationPermissionEnable", AndroidObjectFactory.GetActivity());
        }

        /// <summary>
        /// 设置应用logo右上角的角标数字
        /// </summary>
        /// <param name="badgeNumber"></param>
        public override void SetRedBadgeNumber(int badgeNumber)
        {
            // Passes the number unchanged to Java. For example, SetRedBadgeNumber(3) sends 3 with
            // the activity, and no check is made here for zero or negative counts.
            PushServiceJavaObject.Call("setRedBadgeNumber", AndroidObjectFactory.GetActivity(), badgeNumber);
        }
        
        public override void Android_EnableRedBadgeWithDefaultStrategy(bool enable)
        {
            base.Android_EnableRedBadgeWithDefaultStrategy(enable);
            // The base method runs first, then the flag is sent to Java with the activity.
            PushServiceJavaObject.Call("enableRedBadgeWithDefaultStrategy", AndroidObjectFactory.GetActivity(), enable);
        }

        public override void Android_StartLaunchActivity()
        {
            base.Android_StartLaunchActivity();
            // Same order as above: the base method, then the Java call with the current activity.
            PushServiceJavaObject.Call("startLaunchActivity", AndroidObjectFactory.GetActivity());
        }

        private class OnNotificationClickListener : AndroidJavaProxy
        {
            public OnNotificationClickListener(string javaInterface) : base(javaInterface)
            {
            }

            /// <summary>
            /// <para>introduce: 处理通知点击回调</para>
            /// <para>参数1：context 上下文</para>
            ///<para>参数2：from.</para>
            ///<para>参数3：title.</para>
            ///<para>参数4：text.</para>
            ///<para>参数5：imgurl 图片的地址</para>
            ///<para>参数6：用于打开的URI</para>
            ///<para>参数7：用于上报的消息ID.</para>
            /// </summary>
            /// <param name="context">Context.</param>
            /// <param name="from">From.</param>
            /// <param name="title">Title.</param>
            /// <param name="text">Text.</param>
            /// <param name="imgUrl">Image URL.</param>
            /// <param name="uri">URI.</param>
            /// <param name="msgId">Message identifier.</param>
            void onNotificationClick(AndroidJavaObject context, int from, string title, string text, string imgUrl, AndroidJavaObject uri, long msgId)
            {
                // The null check runs inside the Java call, so nothing is built or posted when no
                // C# callback is set.
                if(AbsPushService.Android_Notification_Click_Callback != null)
                {
                    // All seven arguments are copied as received. The context and uri stay Java
                    // object references rather than being converted to C# values.
                    NotifyClickCallbackEntity entity = new NotifyClickCallbackEntity();
                    entity.context = context;
                    entity.from = from;
                    entity.title = title;
                    entity.text = text;
                    entity.imgUrl = imgUrl;
                    entity.uri = uri;
                    entity.msgId = msgId;
                    // Posting defers the C# callback to the dispatcher instead of running it
                    // inside the Java call. The entity is captured by the closure.
                    UnityDispatcher.PostTask(() => {
                        AbsPushService.Android_Notification_Click_Callback(entity);
                    });
                }
            }
        }

        private class OnPushMessageArriveListener : AndroidJavaProxy
        {
            public OnPushMessageArriveListener(string javaInterface) : base(javaInterface)
            {
            }

            /// <summary>
            /// <para>参数1：context 上下文</para>
            ///<para>参数2：from.</para>
            ///<para>参数3：title.</para>
            ///<para>参数4：text.</para>
            ///<para>参数5：imgurl 图片的地址</para>
            ///<para>参数6：用于打开的URL</para>
            ///<para>参数7：用于上报的消息ID.</para>
            /// </summary>
            void onPushArrive(AndroidJavaObject context, int from, string title, string text, string imgUrl, string openUrl, long msgId)
            {
                // Mirrors the click handler, except that the open target arrives as a plain string
                // and is stored in openUrl, instead of as a Java URI object.
                if(AbsPushService.Android_Push_Message_Arrive_Callback != null)
                {
                    PushArriveCallbackEntity entity = new PushArriveCallbackEntity();
                    entity.context = context;
                    entity.from = from;
                    entity.title = title;
                    entity.text = text;
                    entity.imgUrl = imgUrl;
                    entity.openUrl = openUrl;
                    entity.msgId = msgId;
                    UnityDispatcher.PostTask(() => {
                        AbsPushService.Android_Push_Message_Arrive_Callback(entity);
                    });
                }
            }
        }
    }   
}
