/*
 * Opens the user feedback page from the Android UI thread and tracks it with a callback proxy that
 * switches the screen orientation. The orientation in effect when OpenUserFeedback is called is
 * captured and given to the proxy. A successful open forces portrait, and closing restores the
 * captured value. Every callback posts its work through UnityDispatcher before it touches Screen
 * or the static feedback events.
 */
using UnityEngine;
namespace FenvaDex.Union
{
    public class AndroidFeedbackService : AbsFeedbackService
    {
        public override void OpenUserFeedback ()
        {
            // Read before the runnable is built, so the saved value is the one at call time rather
            // than when the UI thread runs.
            var curOrientation = Screen.orientation;
            AndroidJavaRunnable runnable = new AndroidJavaRunnable (() => {
                Android_FeedbackCallback callback = new Android_FeedbackCallback ("com.ss.union.login.sdk.callback.LGUserFeedbackCallback", curOrientation);
                AndroidJavaObject JavaSDK = AndroidObjectFactory.LGSDK;
                JavaSDK.CallStatic ("openUserFeedback", AndroidObjectFactory.GetActivity (), callback);
            });
            // runOnUiThread queues the runnable on the activity's UI thread, so OpenUserFeedback
            // can return before the Java call runs.
            AndroidObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }
    }

    public class Android_FeedbackCallback : AndroidJavaProxy
    {
        ScreenOrientation mHistoryOrientaton;

        public Android_FeedbackCallback (string javaInterface, ScreenOrientation historyOrientation) : base (javaInterface)
        {
            mHistoryOrientaton = historyOrientation;
        }

        void onOpenFail (int code, string msg)
        {
            UnityDispatcher.PostTask (() => {
                if(AbsFeedbackService.Feedback_Open_OnError != null) {
                    AbsFeedbackService.Feedback_Open_OnError(code, msg);
                }
            });
        }

        void onOpenSuccess ()
        {
            UnityDispatcher.PostTask (() => {
                // 强制变更横屏为竖屏，否则会导致反馈页面错乱
                Screen.orientation = ScreenOrientation.Portrait;
                if(AbsFeedbackService.Feedback_Open_Success != null) {
                    AbsFeedbackService.Feedback_Open_Success();
                }
            });
        }

        void onClose (bool feedbackSuccess)
        {
            UnityDispatcher.PostTask (() => {
                // Restores the captured orientation, for example LandscapeLeft, undoing the
                // portrait switch even when feedbackSuccess is false.
                Screen.orientation = mHistoryOrientaton;
                if(AbsFeedbackService.Feedback_Close != null) {
                    AbsFeedbackService.Feedback_Close(feedbackSuccess);
                }
            });
        }
    }
}
