/*
 * Builds a 3D vector field from three SimplexNoise instances seeded differently, one per
 * component. Each Evaluate overload divides its coordinates by Scale and samples all three with
 * the same arguments, so a larger Scale gives slower variation. The point overloads forward to the
 * coordinate ones, with t as the fourth coordinate.
 */
using System;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty.A
{
    public class SimplexNoiseVector
    {
        /// <summary>
        /// Divides every input coordinate; with Scale 10, the point (20, 0, 0) is sampled at (2, 0,
        /// 0).
        /// </summary>
        public Double Scale;
        public SimplexNoise X, Y, Z;

        public SimplexNoiseVector(int seed, Double scale)
        {
            Scale = scale;
            // Distinct seed offsets give each component its own noise from one seed; seed 2 gives
            // 180, 1738 and 1464.
            X = new SimplexNoise(seed * 51 + 78);
            Y = new SimplexNoise(seed + 1736);
            Z = new SimplexNoise(seed + 1462);
        }

        public Vector3d Evaluate(Double x, Double y, Double z, Double w)
        {
            x /= Scale; y /= Scale; z /= Scale; w /= Scale;
            return new Vector3d(X.Evaluate(x, y, z, w), Y.Evaluate(x, y, z, w), Z.Evaluate(x, y, z, w));
        }
        public Vector3d Evaluate(Double x, Double y, Double z)
        {
            x /= Scale; y /= Scale; z /= Scale;
            return new Vector3d(X.Evaluate(x, y, z), Y.Evaluate(x, y, z), Z.Evaluate(x, y, z));
        }
        public Vector3d Evaluate(Point3d p)
        {
            return Evaluate(p.X, p.Y, p.Z);
        }
        public Vector3d Evaluate(Point3d p, Double t)
        {
            return Evaluate(p.X, p.Y, p.Z, t);
        }
        public Vector3d Evaluate(Double x, Double y)
        {
            x /= Scale; y /= Scale;
            return new Vector3d(X.Evaluate(x, y), Y.Evaluate(x, y), Z.Evaluate(x, y));
        }
        public Vector3d Evaluate(Double x)
        {
            x /= Scale;
            // The one-argument form samples the two-dimensional noise along y = 0.
            return new Vector3d(X.Evaluate(x, 0), Y.Evaluate(x, 0), Z.Evaluate(x, 0));
        }
    }
}
