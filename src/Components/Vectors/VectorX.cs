using System;
using System.Drawing;
using Rhino.Geometry;

namespace Heteroptera.Components.Vectors.A
{
    /// <summary>
    /// A vector with the helpers the field and noise components call on it. The Gaussian weight is
    /// exp(-(2d/D)^2), as the Gaussian effective vectors take it: 1 at d 0, about 0.37 at d = D/2
    /// and 0.018 at the effective distance D.
    /// </summary>
    public class VectorX
    {
        private readonly Vector3d _v;

        public VectorX(Vector3d v)
        {
            _v = v;
        }

        public static double Gaussian(double d, double distance) => Math.Exp(-Math.Pow(2 * d / distance, 2));

        /// <summary>The weight over a unit effective distance: 1 at 0, 0.018 at 1.</summary>
        public static double GaussianUnit(double x) => Gaussian(x, 1);

        /// <summary>The unit direction weighted by the Gaussian of this vector's own length.</summary>
        public Vector3d GaussianProject(double distance) => _v / _v.Length * Gaussian(_v.Length, distance);

        /// <summary>This vector weighted by the Gaussian of a distance d.</summary>
        public Vector3d GaussianProject(double d, double distance) => _v * Gaussian(d, distance);

        /// <summary>
        /// A beam along a direction: this vector's unit direction, weighted by the direction's length,
        /// the cosine between the two raised to the attenuation (nothing behind the beam), and the
        /// Gaussian of this vector's length over the span.
        /// </summary>
        public Vector3d GaussianProject(Vector3d direction, double attenuation, double span)
        {
            var unit = _v / _v.Length;
            var cosine = unit * direction / direction.Length;
            if (cosine <= 0) return Vector3d.Zero;
            return unit * (direction.Length * Math.Pow(cosine, attenuation) * Gaussian(_v.Length, span));
        }

        /// <summary>
        /// The colour of a direction, as Display Field colours it.
        /// </summary>
        public Color TensColor() => C_FieldTools.Display_Fied.TensColor(_v);
    }
}
