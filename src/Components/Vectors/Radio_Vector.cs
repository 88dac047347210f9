using System;
using System.Collections.Generic;
using System.Linq;
using Heteroptera.Components.Maths;
using Rhino.Geometry;

namespace Heteroptera.Components.Vectors.A
{
    /// <summary>
    /// A vector in spherical terms: its length, its angle about Z from the X axis (Phi) and its
    /// angle down from the Z axis (Theta), so that blending keeps lengths and turns directions.
    /// </summary>
    public class Radio_Vector
    {
        public double Radius { get; }
        public double Phi { get; }
        public double Theta { get; }

        public Radio_Vector(double radius, double phi, double theta)
        {
            Radius = radius;
            Phi = phi;
            Theta = theta;
        }

        public Radio_Vector(Vector3d v)
            : this(v.Length, Math.Atan2(v.Y, v.X), v.IsZero ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, v.Z / v.Length)))) { }

        public Vector3d ToVector3d() => new Vector3d(
            Radius * Math.Sin(Theta) * Math.Cos(Phi),
            Radius * Math.Sin(Theta) * Math.Sin(Phi),
            Radius * Math.Cos(Theta));
    }

    public class Radio_VectorList : List<Radio_Vector>
    {
        public Radio_VectorList(IEnumerable<Vector3d> vectors) : base(vectors.Select(v => new Radio_Vector(v))) { }

        /// <summary>Each spherical term averaged with the weights.</summary>
        public Radio_Vector WeightedAverage(WAverage w) => new Radio_Vector(
            w.Call(this.Select(i => i.Radius)),
            w.Call(this.Select(i => i.Phi)),
            w.Call(this.Select(i => i.Theta)));
    }
}
