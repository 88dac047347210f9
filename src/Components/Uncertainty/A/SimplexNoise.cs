using System;

namespace Heteroptera.Components.Uncertainty.A
{
    /// <summary>
    /// Seeded simplex noise in two, three and four dimensions, with values in about -1..1. The seed
    /// shuffles the permutation table, so the same seed gives the same field.
    /// </summary>
    public class SimplexNoise
    {
        private static readonly int[][] Grad3 =
        {
            new[] { 1, 1, 0 }, new[] { -1, 1, 0 }, new[] { 1, -1, 0 }, new[] { -1, -1, 0 },
            new[] { 1, 0, 1 }, new[] { -1, 0, 1 }, new[] { 1, 0, -1 }, new[] { -1, 0, -1 },
            new[] { 0, 1, 1 }, new[] { 0, -1, 1 }, new[] { 0, 1, -1 }, new[] { 0, -1, -1 }
        };

        /// <summary>
        /// The 256-entry shuffle is repeated twice over, so an index built as a masked coordinate
        /// plus a table value stays below 512. The largest is 255 + 1 + 255 = 511.
        /// </summary>
        private readonly int[] _perm = new int[512];

        public SimplexNoise(int seed)
        {
            var p = new int[256];
            for (var i = 0; i < 256; i++) p[i] = i;
            var rnd = new Random(seed);
            // A Fisher–Yates shuffle: j lies in 0..i, and each i is swapped once.
            for (var i = 255; i > 0; i--)
            {
                var j = rnd.Next(i + 1);
                (p[i], p[j]) = (p[j], p[i]);
            }
            for (var i = 0; i < 512; i++) _perm[i] = p[i & 255];
        }

        private static int Floor(double x) => x > 0 ? (int)x : (int)x - 1;

        private static double Grad(int hash, double x, double y, double z)
        {
            // Table values are 0..255, never negative, so the remainder picks one of the 12 edge
            // gradients.
            var g = Grad3[hash % 12];
            return g[0] * x + g[1] * y + g[2] * z;
        }

        private static double Grad(int hash, double x, double y, double z, double w)
        {
            // 32 cases each use three of the four coordinates: h < 8 uses x, y, z; 8..15 uses x,
            // y, w; 16..23 uses x, z, w; 24..31 uses y, z, w. Bits 2, 1 and 0 choose their signs.
            var h = hash & 31;
            double a = h < 24 ? x : y, b = h < 16 ? y : z, c = h < 8 ? z : w;
            return ((h & 4) == 0 ? -a : a) + ((h & 2) == 0 ? -b : b) + ((h & 1) == 0 ? -c : c);
        }

        /// <summary>The contribution of one simplex corner at squared distance d2, with gradient value g.</summary>
        private static double Corner(double t0, double g)
        {
            // A corner contributes (t0)^4 · g only while t0 is positive. That means within squared
            // distance 0.5 in 2D and 0.6 in 3D and 4D.
            if (t0 < 0) return 0;
            t0 *= t0;
            return t0 * t0 * g;
        }

        public double Evaluate(double x, double y)
        {
            // Skews the input onto the simplex grid. For (0.5, 0.2), s ≈ 0.256 puts the point in
            // cell (0, 0), t = 0, and the offsets are x0 = 0.5, y0 = 0.2.
            var f2 = 0.5 * (Math.Sqrt(3.0) - 1.0);
            var g2 = (3.0 - Math.Sqrt(3.0)) / 6.0;
            var s = (x + y) * f2;
            int i = Floor(x + s), j = Floor(y + s);
            var t = (i + j) * g2;
            double x0 = x - (i - t), y0 = y - (j - t);
            // x0 > y0 means the lower triangle, reached by stepping in x first. (0.5, 0.2) steps
            // in x. A tie steps in y.
            int i1 = x0 > y0 ? 1 : 0, j1 = 1 - i1;
            double x1 = x0 - i1 + g2, y1 = y0 - j1 + g2, x2 = x0 - 1 + 2 * g2, y2 = y0 - 1 + 2 * g2;
            int ii = i & 255, jj = j & 255;
            var n = Corner(0.5 - x0 * x0 - y0 * y0, Grad(_perm[ii + _perm[jj]], x0, y0, 0))
                    + Corner(0.5 - x1 * x1 - y1 * y1, Grad(_perm[ii + i1 + _perm[jj + j1]], x1, y1, 0))
                    + Corner(0.5 - x2 * x2 - y2 * y2, Grad(_perm[ii + 1 + _perm[jj + 1]], x2, y2, 0));
            // The scale factors (70 here, 32 and 27 below) bring the summed corner contributions
            // to roughly -1..1.
            return 70.0 * n;
        }

        public double Evaluate(double x, double y, double z)
        {
            const double f3 = 1.0 / 3.0, g3 = 1.0 / 6.0;
            var s = (x + y + z) * f3;
            int i = Floor(x + s), j = Floor(y + s), k = Floor(z + s);
            var t = (i + j + k) * g3;
            double x0 = x - (i - t), y0 = y - (j - t), z0 = z - (k - t);
            int i1, j1, k1, i2, j2, k2;
            // The order of x0, y0 and z0 picks the second and third corners: one step along the
            // largest coordinate, then along the two largest.
            if (x0 >= y0)
            {
                if (y0 >= z0) { i1 = 1; j1 = 0; k1 = 0; i2 = 1; j2 = 1; k2 = 0; }
                else if (x0 >= z0) { i1 = 1; j1 = 0; k1 = 0; i2 = 1; j2 = 0; k2 = 1; }
                else { i1 = 0; j1 = 0; k1 = 1; i2 = 1; j2 = 0; k2 = 1; }
            }
            else
            {
                if (y0 < z0) { i1 = 0; j1 = 0; k1 = 1; i2 = 0; j2 = 1; k2 = 1; }
                else if (x0 < z0) { i1 = 0; j1 = 1; k1 = 0; i2 = 0; j2 = 1; k2 = 1; }
                else { i1 = 0; j1 = 1; k1 = 0; i2 = 1; j2 = 1; k2 = 0; }
            }
            double x1 = x0 - i1 + g3, y1 = y0 - j1 + g3, z1 = z0 - k1 + g3;
            double x2 = x0 - i2 + 2 * g3, y2 = y0 - j2 + 2 * g3, z2 = z0 - k2 + 2 * g3;
            double x3 = x0 - 1 + 3 * g3, y3 = y0 - 1 + 3 * g3, z3 = z0 - 1 + 3 * g3;
            // Coordinates are masked to 0..255 before indexing, so the table lookups wrap every
            // 256 cells.
            int ii = i & 255, jj = j & 255, kk = k & 255;
            var n = Corner(0.6 - x0 * x0 - y0 * y0 - z0 * z0, Grad(_perm[ii + _perm[jj + _perm[kk]]], x0, y0, z0))
                    + Corner(0.6 - x1 * x1 - y1 * y1 - z1 * z1, Grad(_perm[ii + i1 + _perm[jj + j1 + _perm[kk + k1]]], x1, y1, z1))
                    + Corner(0.6 - x2 * x2 - y2 * y2 - z2 * z2, Grad(_perm[ii + i2 + _perm[jj + j2 + _perm[kk + k2]]], x2, y2, z2))
                    + Corner(0.6 - x3 * x3 - y3 * y3 - z3 * z3, Grad(_perm[ii + 1 + _perm[jj + 1 + _perm[kk + 1]]], x3, y3, z3));
            return 32.0 * n;
        }

        public double Evaluate(double x, double y, double z, double w)
        {
            var f4 = (Math.Sqrt(5.0) - 1.0) / 4.0;
            var g4 = (5.0 - Math.Sqrt(5.0)) / 20.0;
            var s = (x + y + z + w) * f4;
            int i = Floor(x + s), j = Floor(y + s), k = Floor(z + s), l = Floor(w + s);
            var t = (i + j + k + l) * g4;
            var d = new[] { x - (i - t), y - (j - t), z - (k - t), w - (l - t) };
            // Each coordinate's rank among the four decides the order in which the simplex is walked.
            var rank = new int[4];
            // Each pair adds one to the larger coordinate, and a tie goes to the later one. The
            // ranks are therefore always 0, 1, 2 and 3, each used once.
            for (var a = 0; a < 4; a++)
            for (var b = a + 1; b < 4; b++)
                if (d[a] > d[b]) rank[a]++; else rank[b]++;
            var n = 0.0;
            for (var c = 0; c <= 4; c++)
            {
                var o = new int[4];
                // Corner c has exactly c unit steps, taken along the c highest-ranked coordinates.
                // Corner 0 is the cell's origin and corner 4 is (1, 1, 1, 1).
                for (var a = 0; a < 4; a++) o[a] = c == 0 ? 0 : rank[a] >= 4 - c ? 1 : 0;
                double cx = d[0] - o[0] + c * g4, cy = d[1] - o[1] + c * g4, cz = d[2] - o[2] + c * g4, cw = d[3] - o[3] + c * g4;
                // Each coordinate is masked before it is added, so every index stays below 511.
                var h = _perm[((i + o[0]) & 255) + _perm[((j + o[1]) & 255) + _perm[((k + o[2]) & 255) + _perm[(l + o[3]) & 255]]]];
                n += Corner(0.6 - cx * cx - cy * cy - cz * cz - cw * cw, Grad(h, cx, cy, cz, cw));
            }
            return 27.0 * n;
        }
    }
}
