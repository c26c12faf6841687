/*
 * Registers one global Java login callback and turns its success and failure calls into the static
 * login events of LGAbsAccountService. Each handler defers its work through
 * UnityDispatcher.PostTask instead of running it inside the Java call. Inside that posted task it
 * reads the Java user or error object and fires the event.
 */
using UnityEngine;
using FenvaDex.Union;
namespace FenvaDex.Union {
    public class LG_Android_AccountService : LGAbsAccountService {
        public override void InitListener () {
            AndroidJavaObject JavaSDK = AndroidObjectFactory.LGSDK;
            JavaSDK.CallStatic ("setGlobalLoginCallback", new LoginGlobalCallback ("com.ss.union.login.sdk.callback.LGGlobalLoginCallback"));
        }
        class LoginGlobalCallback : AndroidJavaProxy {
            public LoginGlobalCallback (string javaInterface) : base (javaInterface) {
            }
            /// <summary>
            /// The Java user object is parsed inside the posted task, so it is read later than the
            /// call that delivered it. The int login type is cast to LGApiLoginType without a range
            /// check.
            /// </summary>
            void onSuccess (AndroidJavaObject userObj, int apiLoginApi) {
                UnityDispatcher.PostTask (() => {
                    LGUser user = new LGUser ();
                    user.ParseAndroidObj (userObj);
                    if(LGAbsAccountService.Login_Success_Callback != null) {
                        LGAbsAccountService.Login_Success_Callback (user, (LGApiLoginType) apiLoginApi);
                    }
                });
            }
            void onFail (AndroidJavaObject errorResult, int apiLoginApi) {
                UnityDispatcher.PostTask (() => {
                    // A null error result drops the failure silently, so Login_Fail_Callback is
                    // not called at all.
                    if (errorResult == null) {
                        return;
                    }
                    LGSDKBaseResult result = new LGSDKBaseResult ();
                    int errorCode = errorResult.Get<int> ("error_code");
                    result.Errno = errorCode;
                    result.ErrMsg = errorResult.Get<string> ("error_msg");
                    if(LGAbsAccountService.Login_Fail_Callback != null) {
                        LGAbsAccountService.Login_Fail_Callback (result, (LGApiLoginType) apiLoginApi);
                    }
                });
            }
        }
    }
}
