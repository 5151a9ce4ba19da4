/*
 * Enum settings for the mset namespace; TexSize values are base-2 exponents, so _16 is 4 because
 * 2^4 is 16.
 */
using UnityEngine;

namespace mset
{
    public enum TexSize { _16 = 4, _32 = 5, _64 = 6, _128 = 7, _256 = 8, _512 = 9, _1024 = 10 }

    public enum ColorMode { RGB8, RGBM8, RGBE8 }

    public enum ColorModeLabel { LDR, HDR}

    public enum Corner { TopLeft, TopRight, BottomLeft, BottomRight }

    public enum Quality
    {
        ultra = 0,
        high = 1,
        medium = 2,
        low = 3,
        custom = 4
    }
}
