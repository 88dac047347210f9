using System;
using System.Drawing;
using Rhino.Geometry;

namespace Heteroptera.Components.Vectors.A
{
    /// <summary>
    /// A vector with the helpers the field and noise components call on it.
    /// </summary>
    public class VectorX
    {
        private readonly Vector3d _v;

        public VectorX(Vector3d v)
        {
            _v = v;
        }

        /// <summary>
        /// The colour of a direction, each component mapped from -1..1 onto 0..254 (the mapping of
        /// Display Field's TensColor).
        /// </summary>
        public Color TensColor()
        {
            double r = (_v.X + 1) * 127, g = (_v.Y + 1) * 127, b = (_v.Z + 1) * 127;
            return Color.FromArgb(Math.Min(Math.Max((int)r, 0), 255), Math.Min(Math.Max((int)g, 0), 255), Math.Min(Math.Max((int)b, 0), 255));
        }
    }
}
