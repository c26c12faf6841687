/*
 * Base class for the Android ad request settings. Each subclass creates its matching Java DTO in
 * its constructor and stores it in JavaObject, and each setter here writes one named field on that
 * object. Every setter checks that JavaObject exists first, so on a plain base instance, where
 * nothing sets it, all setters do nothing. The orientation constants are the codes that
 * AdOrientation.ToAndroid returns, and TYPE_NATIVE_BANNER is what AdSlotType.Banner maps to.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public class LGBaseConfigAdDTO
    {
        /// <summary>
        /// 安卓java的dto对象
        /// </summary>
        internal AndroidJavaObject JavaObject { get; set; }

        public enum AdType
        {
            TYPE_NATIVE_BANNER = 1,
            TYPE_FULL_SCREEN_VIDEO = 8,
            TYPE_REWARD_VIDEO = 7,
        }
        //视频播放方向 - 竖屏
        public const int ORIENTATION_VERTICAL = 1;
        //视频播放方向 - 横屏
        public const int ORIENTATION_HORIZONTAL = 2;
        
        public LGBaseConfigAdDTO() {
        }

        /// <summary>
        /// 广告位ID
        /// </summary>
        /// <param name="codeID"></param>
        public void SetCodeID(string codeID) {
            if (this.JavaObject != null) {
                this.JavaObject.Set<string>("codeID", codeID);
            }
        }

        /// <summary>
        /// 期望图片大小
        /// </summary>
        /// <param name="ImageSize"></param>
        public void SetExpectedImageSize(ExpectedImageSize ImageSize) {
            // A null size is ignored rather than clearing the Java field. Otherwise a new Java
            // ExpectedImageSize is built from Width and Height, for example 1080 by 1920.
            if (this.JavaObject == null || ImageSize == null) {
                return;
            }

            AndroidJavaObject mExpectedImageSizeObject = new AndroidJavaObject("com.ss.union.sdk.ad.dto.LGBaseConfigAdDTO$ExpectedImageSize", ImageSize.Width, ImageSize.Height); 
            this.JavaObject.Set<AndroidJavaObject>("expectedImageSize", mExpectedImageSizeObject);
        }
        /// <summary>
        /// 是否支持deepLink
        /// </summary>
        /// <param name="supDeepLink"></param>
        public void SetSupDeepLink(bool supDeepLink) {
            if (this.JavaObject == null) {
                return;
            }

            this.JavaObject.Set<bool>("supDeekLink", supDeepLink);
        }

        public void SetRequestAdCount(int count) {
            if (this.JavaObject == null) {
                return;
            }

            // The count is passed as given, so zero or negative values reach Java unchecked.
            this.JavaObject.Set<int>("requestAdCount", count);
        }
        /// <summary>
        /// 视频播方向设置
        /// </summary>
        /// <param name="orientation"></param>
        public void SetVideoPlayOrientation(int orientation) {
            if (this.JavaObject != null) {
                // Any int is written unchecked. AdOrientation.ToAndroid produces 1 or 2 for this
                // field.
                this.JavaObject.Set<int>("videoPlayOrientation", orientation);
            }
        }
        /// <summary>
        /// 设置当前广告是否是大模板广告
        /// </summary>
        /// <param name="isExpressAd"></param>
        public void SetCurrentAdIsExpress(bool isExpressAd) {
            if (this.JavaObject != null) {
                this.JavaObject.Set<bool>("isExpressAd", isExpressAd);
            }
        }

        /// <summary>
        /// A plain C# holder. Its values reach Java only when it is passed to SetExpectedImageSize,
        /// so changing Width or Height afterwards does not affect a request already set.
        /// </summary>
        public class ExpectedImageSize
        {
            public int Width { get; set; }
            public int Height { get; set; }

            public ExpectedImageSize(int width, int height) {
                this.Width = width;
                this.Height = height;
            }
        }
    }

}
