/*
 * Interpolates between v0 at t = 0 and v1 at t = 1; the cubic and Catmull-Rom forms also use the
 * neighbours v00 before v0 and v11 after v1.
 */
namespace Heteroptera.Kernel.Assets
{
    static class InterpolateSample
    {
        public static double SampleLinear (double v0, double v1, double t)
        {
            // For v0 = 2, v1 = 6 and t = 0.25: 2·0.75 + 6·0.25 = 3.
            return v0 * (1 - t) + v1 * t;
        }

        public static double SampleCubic (double v00, double v0, double v1, double v11, double t)
        {
            // The coefficients sum to v1, so the curve hits v1 at t = 1. For 0, 1, 2, 3: a = 2, b
            // = −3, c = 2, d = 1, and t = 0.5 gives 1.5.
            double a = v11 - v1 - v00 + v0, b = v00 - v0 - a, c = v1 - v00, d = v0;

            return a * (t * t * t) + b * (t * t) + c * t + d;

        }

        public static double SampleCatmull (double v00, double v0, double v1, double v11, double t)
        {
            // These are Catmull-Rom weights: d = v0, and a + b + c + d reduces to v1. For 0, 1, 2,
            // 3: a = 0, b = 0, c = 1, so t = 0.5 gives 1.5.
            double a = -0.5 * v00 + 1.5 * v0 - 1.5 * v1 + 0.5 * v11,
                b = v00 - 2.5 * v0 + 2 * v1 - 0.5 * v11,
                c = -0.5 * v00 + 0.5 * v1, d = v0;

            var tmp = t * t * t;
            return a * tmp + b * (t * t) + c * t + d;

        }
    }
}
