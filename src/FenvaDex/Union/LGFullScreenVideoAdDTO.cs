/*
 * Full-screen video ad settings. The constructor creates the Java full-screen video DTO, logs it
 * and stores the current activity as its context. The constants give a portrait 1080 by 1920
 * default for SetExpectedImageSize.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public sealed class LGFullScreenVideoAdDTO: LGBaseConfigAdDTO
    {
        //期望全屏竖屏视频的宽度 1080 * 1920
        public const int DEFAULT_EXPECTED_IMAGE_WIDTH = 1080;
        //期望全屏竖屏视频的高度 1080 * 1920
        public const int DEFAULT_EXPECTED_IMAGE_HEIGHT = 1920;
        
        public LGFullScreenVideoAdDTO() {
            base.JavaObject = new AndroidJavaObject("com.ss.union.sdk.ad.dto.LGFullScreenVideoAdDTO");
            Debug.Log("LGFullScreenVideoAdDTO" + JavaObject.ToString());
            if (this.JavaObject != null) {
                this.JavaObject.Set<AndroidJavaObject>("context", LightGameSDK.GetActivity());
            }
        }
    }
}
