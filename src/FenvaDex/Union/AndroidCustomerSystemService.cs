/*
 * Wraps the Java customer-system service object, fetched once in the constructor, and forwards
 * three kinds of request to it: opening the service page, a single unread-message lookup and
 * periodic unread polling. Each request wraps the caller's C# interface in a new AndroidJavaProxy.
 * Java calls the proxy's lower-case methods, and the proxy relays them to the interface, skipping
 * it when it is null. These relays call the C# callback directly inside the Java call, with no
 * UnityDispatcher posting, unlike the login and feedback bridges. Polling is started with a
 * callback, tuned by SetPollingUnreadMessageIntervalSecond and ended by StopPolling.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public class AndroidCustomerSystemService : ICustomerSystemService
    {
        /// <summary>
        /// Fetched once in the constructor, and every method below calls into this same instance.
        /// </summary>
        private AndroidJavaObject customerSystemServiceJavaObject;

        public AndroidCustomerSystemService()
        {
            customerSystemServiceJavaObject = AndroidObjectFactory.LGSDK.CallStatic<AndroidJavaObject>("getCustomerSystemService");
        }
          
        public void OpenCustomerSystem(IOpenCustomerSystemCallback callback)
        {
            // The current activity is passed along with a fresh proxy. A null callback is allowed
            // because the proxy checks for it before relaying.
            customerSystemServiceJavaObject.Call("openCustomerSystem", AndroidObjectFactory.GetActivity(), new AndroidOpenCustomerSystemCallback(callback));
        }

        public void FindUnReadMessageCount(IFindUnReadMessageCountCallback findUnReadMessageCountCallback)
        {
            customerSystemServiceJavaObject.Call("findUnReadMessageCount", new AndroidFindUnReadMessageCountCallback(findUnReadMessageCountCallback));
        }

        public void StartPollingUnreadMessageCount(IFindUnReadMessageCountCallback findUnReadMessageCountCallback)
        {
            // The interface passed here receives each result Java reports from the poll, through
            // onUnreadMessageResult or onFail.
            customerSystemServiceJavaObject.Call("startPollingUnreadMessageCount", new AndroidFindUnReadMessageCountCallback(findUnReadMessageCountCallback));
        }

        public void StopPolling()
        {
            customerSystemServiceJavaObject.Call("stopPolling");
        }

        public void SetPollingUnreadMessageIntervalSecond(long intervalSecond)
        {
            // The interval is passed as a Java long in seconds. No range check is done here, so
            // zero or negative values go straight to Java.
            customerSystemServiceJavaObject.Call("setPollingUnreadMessageIntervalSecond", intervalSecond);
        }

        class AndroidFindUnReadMessageCountCallback : AndroidJavaProxy
        {
            private IFindUnReadMessageCountCallback _findUnReadMessageCountCallback;

            public AndroidFindUnReadMessageCountCallback(IFindUnReadMessageCountCallback findUnReadMessageCountCallback) : base("com.ss.union.sdk.customer_system.FindUnReadMessageCountCallback")
            {
                this._findUnReadMessageCountCallback = findUnReadMessageCountCallback;
            }
            
            /// <summary>
            /// These method names and parameter types must match the Java interface exactly,
            /// because the proxy is resolved by name at run time. Renaming them stops delivery
            /// without a compile error.
            /// </summary>
            void onUnreadMessageResult(int unReadMessageCount)
            {
                if (this._findUnReadMessageCountCallback != null)
                {
                    this._findUnReadMessageCountCallback.OnUnreadMessageResult(unReadMessageCount);
                }
            }

            void onFail(int code, string msg)
            {
                if (this._findUnReadMessageCountCallback != null)
                {
                    this._findUnReadMessageCountCallback.OnFail(code, msg);
                }
            }
            
        }

        class AndroidOpenCustomerSystemCallback : AndroidJavaProxy
        {
            private IOpenCustomerSystemCallback _openCustomerSystemCallback;

            public AndroidOpenCustomerSystemCallback(IOpenCustomerSystemCallback openCustomerSystemCallback) : base("com.ss.union.sdk.customer_system.OpenCustomerSystemCallback")
            {
                this._openCustomerSystemCallback = openCustomerSystemCallback;
            }
            
            void onSuc()
            {
                if (this._openCustomerSystemCallback != null)
                {
                    this._openCustomerSystemCallback.OnSuc();
                }
            }

            void onFail(int code, string msg)
            {
                if (this._openCustomerSystemCallback != null)
                {
                    this._openCustomerSystemCallback.OnFail(code, msg);
                }
            }
                        
        }

    }
}
