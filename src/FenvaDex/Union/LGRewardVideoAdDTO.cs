/*
 * Reward video ad settings. The constructor creates the Java reward video DTO with the current
 * activity as its context, and the setters add the user, reward and extra fields to it. Like the
 * base setters, each one returns without effect when the Java object is missing.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public sealed class LGRewardVideoAdDTO: LGBaseConfigAdDTO
    {
        public LGRewardVideoAdDTO() {
            base.JavaObject = new AndroidJavaObject("com.ss.union.sdk.ad.dto.LGRewardVideoAdDTO");
            if (this.JavaObject != null) {
                this.JavaObject.Set<AndroidJavaObject>("context", LightGameSDK.GetActivity());
            }
        }

        public void SetUserID(string userID) {
            if (this.JavaObject == null){
                return;
            }
            this.JavaObject.Set<string>("userID", userID);
		}
        
        /// <summary>
        /// 奖励名称
        /// </summary>
        /// <param name="rewardName"></param>
        public void SetRewardName(string rewardName) {
            if (this.JavaObject == null){
                return;
            }
            this.JavaObject.Set<string>("rewardName", rewardName);
        }
        /// <summary>
        /// 奖励价值
        /// </summary>
        /// <param name="rewardAmount"></param>
        public void SetRewardAmount(int rewardAmount) {
            if (this.JavaObject == null){
                return;
            }
            // The amount is written unchecked, so zero or negative values reach Java as given.
            this.JavaObject.Set<int>("rewardAmount", rewardAmount);
        }
        /// <summary>
        /// 额外参数
        /// </summary>
        /// <param name="extra"></param>
        public void SetExtra(string extra) {
            if (this.JavaObject == null){
                return;
            }
            // The extra string is written as is, so any packing of several values into it is up to
            // the caller.
            this.JavaObject.Set<string>("extra", extra);
        }
    }
}
