/*
 * Builds the Java share request for LGDouyinShareDTO. The constructor creates the Java object with
 * the current activity, and the setters add file paths, pick the picture or video type, set a back
 * class and attach mini-app details. The nested DyMicroAPPInfo wraps a second Java object whose
 * setters call Java setter methods rather than writing fields. LGAIVideoEditorShareDTO also uses
 * DyMicroAPPInfo, and GetDouyinDTO hands the finished Java object on.
 */
using UnityEngine;
namespace FenvaDex.Union {
    public sealed class LGDouyinShareDTO {
        private AndroidJavaObject shareDTO;
        public LGDouyinShareDTO () {
            shareDTO =
                new AndroidJavaObject ("com.ss.union.sdk.videoshare.dto.LGDouYinShareDTO");
            if (shareDTO != null)
                shareDTO.Set<AndroidJavaObject> ("activity", LightGameSDK.GetActivity ());
        }

        public static string GetBaseDir () {
            AndroidJavaObject dtoObject = new AndroidJavaObject ("com.ss.union.sdk.videoshare.dto.LGDouYinShareDTO");
            // Returns the path string given by the Java static getShareFilePath, unchanged.
            return dtoObject.CallStatic<string> ("getShareFilePath");
        }

        public void AddFilePath (string filePath) {
            if (shareDTO == null) {
                return;
            }
            // The Java list is fetched, appended to and written back, so paths keep the order of
            // the AddFilePath calls. Duplicates are not filtered.
            AndroidJavaObject pathList = shareDTO.Get<AndroidJavaObject> ("pathList");
            pathList.Call<bool> ("add", filePath);
            shareDTO.Set<AndroidJavaObject> ("pathList", pathList);
        }

        public void SetShareType (Type type) {
            if (shareDTO == null) {
                return;
            }
            AndroidJavaClass typeClass = new AndroidJavaClass ("com.ss.union.sdk.videoshare.dto.LGDouYinShareDTO$Type");
            AndroidJavaObject typeObject = typeClass.GetStatic<AndroidJavaObject> ("VIDEO");
            // VIDEO is the default. Any value other than Type.PICTURE, including an undefined cast
            // int, selects VIDEO.
            if (type == Type.PICTURE) {
                typeObject = typeClass.GetStatic<AndroidJavaObject> ("PICTURE");
            }
            shareDTO.Set<AndroidJavaObject> ("type", typeObject);
        }

        public void SetBackClass (string backClassPath) {
            shareDTO.Set<string> ("backClassName", backClassPath);
        }

        public void SetDyMicroAPPInfo (DyMicroAPPInfo dyMicroAPPInfo) {
            this.shareDTO.Set<AndroidJavaObject> ("dyMicroAppInfo", dyMicroAPPInfo.GetAndroidJavaObject ());
        }

        internal AndroidJavaObject GetDouyinDTO () {
            return this.shareDTO;
        }

        public class DyMicroAPPInfo {
            private AndroidJavaObject dyMicroAPPInfo;

            public DyMicroAPPInfo () {
                // If this Java object is null, every setter below returns without effect and
                // GetAndroidJavaObject returns null.
                dyMicroAPPInfo = new AndroidJavaObject ("com.bytedance.sdk.open.aweme.base.TikTokMicroAppInfo");
            }

            public void SetAppTitle (string title) {
                if (dyMicroAPPInfo == null) {
                    return;
                }
                dyMicroAPPInfo.Call ("setAppTitle", title);
            }

            public void SetDescription (string description) {
                if (dyMicroAPPInfo == null) {
                    return;
                }
                dyMicroAPPInfo.Call ("setDescription", description);
            }

            public void SetAppId (string appId) {
                if (dyMicroAPPInfo == null) {
                    return;
                }
                dyMicroAPPInfo.Call ("setAppId", appId);
            }

            public void SetAppUrl (string appUrl) {
                if (dyMicroAPPInfo == null) {
                    return;
                }
                dyMicroAPPInfo.Call ("setAppUrl", appUrl);
            }

            internal AndroidJavaObject GetAndroidJavaObject () {
                return this.dyMicroAPPInfo;
            }
        }

        public enum Type {
            /// <summary>
            /// These C# values are not sent to Java. SetShareType picks the matching Java enum
            /// constant by name instead.
            /// </summary>
            PICTURE = 0,
            VIDEO = 1,
        }
    }
}
