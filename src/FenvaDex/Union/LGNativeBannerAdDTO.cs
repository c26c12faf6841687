/*
 * Native banner ad settings. The constructor creates the Java banner DTO and stores the current
 * activity as its context. All other fields go through the base setters.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public sealed class LGNativeBannerAdDTO: LGBaseConfigAdDTO
    {
        public LGNativeBannerAdDTO() {
            base.JavaObject = new AndroidJavaObject("com.ss.union.sdk.ad.dto.LGNativeBannerAdDTO");
            if (this.JavaObject != null) {
                this.JavaObject.Set<AndroidJavaObject>("context", LightGameSDK.GetActivity());
            }
        }
    }
}
