/*
 * Extension method that converts AdSlotType to the int ad type code sent to Java. Banner gives
 * TYPE_NATIVE_BANNER, which is 1, InteractionAd gives 2, and any other value throws
 * NotSupportedException.
 */
using System;

namespace FenvaDex.Union
{
    internal static class AdSlotTypeAndroid
    {
        public static int ToAndroid (this FenvaDex.Union.AdSlotType type)
        {
            switch (type)
            {
                case FenvaDex.Union.AdSlotType.Banner:
                    return (int) LGBaseConfigAdDTO.AdType.TYPE_NATIVE_BANNER;

                case FenvaDex.Union.AdSlotType.InteractionAd:
                    return 2;

                default:
                    throw new NotSupportedException ($"Unknown AdSlotType: {type}");
            }
        }
    }
}
