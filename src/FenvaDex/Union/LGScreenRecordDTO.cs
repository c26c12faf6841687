/*
 * A plain C# options object for screen recording. Unlike the ad and share DTOs, it creates no Java
 * object, and Operate is a simple auto-property.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    /// <summary>
    /// 屏幕录制的init构建类
    /// </summary>
    public sealed class LGScreenRecordDTO
    {
        public LGScreenRecordDTO() {}
        /// <summary>
        /// 录屏开关
        /// </summary>
        public LGScreenRecordOperate Operate { get; set; }
        /// <summary>
        /// 是否需要进入编辑器
        /// </summary>
        /// <param name="isNeed"></param>
        public void SetIsNeedEditor(bool isNeed) {
        }
        /// <summary>
        /// 设置屏幕帧间隔，0代表由SDK自动调节
        /// </summary>
        /// <param name="frameInterval"></param>
        public void SetFrameIntervalKey(int frameInterval) {
        }
        public void SetAverageBit(double averageBits) {
        }
    }
}
