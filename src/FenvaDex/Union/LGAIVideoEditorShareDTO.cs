/*
 * Builds a Java video-editor share request object and fills its fields one setter at a time, then
 * hands it on through GetAndroidJavaObject. The constructor creates the Java object and stores the
 * current activity in it. Each setter writes a single Java field by name.
 */
using UnityEngine;
namespace FenvaDex.Union {
    public class LGAIVideoEditorShareDTO {
        private AndroidJavaObject editShareDTO;
        public LGAIVideoEditorShareDTO () {
            editShareDTO =
                new AndroidJavaObject ("com.ss.union.sdk.videoshare.dto.LGAIVideoEditorShareDTO");
            if (editShareDTO != null)
                editShareDTO.Set<AndroidJavaObject> ("activity", LightGameSDK.GetActivity ());
        }
        public void SetInputVideoPath (string inputVideoPath) {
            editShareDTO.Set<string> ("inputVideoPath", inputVideoPath);
        }

        public void SetDyShareAfterEditoredVideo (bool share) {
            editShareDTO.Set<bool> ("dyShareAfterEditedVideo", share);
        }

        public void SetBackClass (string backClassPath) {
            editShareDTO.Set<string> ("backClassName", backClassPath);
        }

        public void SetDyMicroAPPInfo (LGDouyinShareDTO.DyMicroAPPInfo dyMicroAPPInfo) {
            // A null dyMicroAPPInfo throws NullReferenceException, because its Java object is read
            // before the field is set.
            this.editShareDTO.Set<AndroidJavaObject> ("dyMicroAppInfo", dyMicroAPPInfo.GetAndroidJavaObject ());
        }

        public AndroidJavaObject GetAndroidJavaObject () {
            return this.editShareDTO;
        }
    }
}
