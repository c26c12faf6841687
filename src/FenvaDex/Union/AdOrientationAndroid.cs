/*
 * Extension method that maps the C# AdOrientation enum to the int orientation codes on
 * LGBaseConfigAdDTO: Vertical gives 1 and Horizontal gives 2. Any other value throws
 * NotSupportedException.
 */
using System;

namespace FenvaDex.Union
{
    internal static class AdOrientationAndroid
    {
        public static int ToAndroid (this FenvaDex.Union.AdOrientation orientation)
        {
            switch (orientation)
            {
                case FenvaDex.Union.AdOrientation.Vertical:
                    return LGBaseConfigAdDTO.ORIENTATION_VERTICAL;

                case FenvaDex.Union.AdOrientation.Horizontal:
                    return LGBaseConfigAdDTO.ORIENTATION_HORIZONTAL;

                default:
                    throw new NotSupportedException ($"Unknown AdOrientation: {orientation}");
            }
        }
    }
}
