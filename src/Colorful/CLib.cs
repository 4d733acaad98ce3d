using System;
using UnityEngine;

namespace Colorful 
{
    /// <summary>
    /// Color library. Various helpers for color and common math functions.
    /// </summary>
    public static class CLib
    {
        // PI ratios
        public const float PI_2 = (float)(Math.PI / 2.0);
        /// <summary>
        /// A full turn in radians.
        /// </summary>
        public const float PI2 = (float)(Math.PI * 2.0);

        // For Matf / shaders
        public static float Frac(float f)
        {
            // Result is always in [0, 1), also for negatives: -1.25 gives 0.75.
            return f - Mathf.Floor(f);
        }

        public static bool IsLinearColorSpace()
        {
            return QualitySettings.activeColorSpace == ColorSpace.Linear;
        }

        public static bool Approximately (float source, float about, float range = 0.0001f)
        {
            // Strict comparison, so a difference exactly equal to range returns false.
            return Mathf.Abs(source - about) < range;
        }
    }
}
