/*
 * Models a directional source at Location that emits along Vector. Its force at a sample point is
 * computed by VectorX.GaussianProject from the offset to that point, then scaled by Charge.
 * Attenuation and Span, the latter scaled by the vector's length, go into that projection. Write
 * and Read store every setting under fixed keys; Attenuation uses the key "Power".
 * DrawViewportWires draws a screen-sized circle and either a slash, when no direction is set, or
 * an arrow along Vector.
 */
using System;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A;
using Rhino.Display;
using Rhino.Geometry;

namespace Heteroptera.Kernel.FieldBasis
{
    internal class Field_Radio : GH_FieldElement
    {
        public Point3d Location { get; private set; }
        public Vector3d Vector { get; private set; }
        public double Attenuation { get; private set; }
        public double Span { get; private set; }
        public double Charge { get; private set; }

        /// <summary>
        /// Span and Charge keep their default of 0 here. Until they are set, Force scales every
        /// off-source result to zero.
        /// </summary>
        public Field_Radio() {
            Vector = Vector3d.Unset;
            Location = Point3d.Unset;
            Attenuation = 1;
        }

        public Field_Radio(Point3d location, Vector3d vector, double attenuation, double span,double charge)
        {
            Location = location;
            Vector = vector;
            Attenuation = attenuation;
            Span = span;
            Charge = charge;
        }

        #region Guid
        public override IGH_FieldElement Duplicate()
        {
            return new Field_Radio()
            {
                IsLimited = IsLimited,
                Limits = Limits,
                Location = Location,
                Vector = Vector,
                Attenuation = Attenuation,
                Span = Span,
                Charge = Charge,
            };
        }

        public override Guid ElementGuid { get; } = new Guid("{354F5644-687C-41D5-868F-0A6371882B2A}");
        #endregion

        #region Properties
        public override BoundingBox BoundingBox => new BoundingBox(Location, Location);
        #endregion

        #region Virtuals
        public override bool IsCoincident(Point3d point, double tolerance)
        {
            return (Location.DistanceTo(point) <= tolerance);
        }

        public override Vector3d Force(Point3d location)
        {
            // The offset runs from the source to the sample point.
            Vector3d dir3d = location - Location;
            // A zero-length emission vector gives no force anywhere.
            if (Vector.Length == 0)
            {
                return Vector3d.Zero;
            }
            if (!dir3d.IsTiny())
            {
                VectorX v = new VectorX(dir3d);
                // The span is scaled by the emission length. For example, Span 2 with a vector of
                // length 3 passes 6.
                return v.GaussianProject(Vector, Attenuation, Span * Vector.Length) * Charge;
            }

            // At the source the offset is tiny, so the raw Vector is returned without the Charge
            // factor.
            return Vector;
        }
        #endregion

        #region IO
        public override bool Write(GH_IWriter writer)
        {
            writer.SetDouble("LX", Location.X);
            writer.SetDouble("LY", Location.Y);
            writer.SetDouble("LZ", Location.Z);
            writer.SetDouble("VX", Vector.X);
            writer.SetDouble("VY", Vector.Y);
            writer.SetDouble("VZ", Vector.Z);
            // Attenuation is stored under the key "Power", and Read uses the same key.
            writer.SetDouble("Power", Attenuation);
            writer.SetDouble("Span", Span);
            writer.SetDouble("Charge", Charge);
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            Location = new Point3d(
                reader.GetDouble("LX"),
                reader.GetDouble("LY"),
                reader.GetDouble("LZ"));
            Vector = new Vector3d(
                reader.GetDouble("VX"),
                reader.GetDouble("VY"),
                reader.GetDouble("VZ"));
            Attenuation = reader.GetDouble("Power");
            Span = reader.GetDouble("Span");
            Charge = reader.GetDouble("Charge");
            return base.Read(reader);
        }
        #endregion

        public override void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // When the screen scale or the near plane is unavailable, only a point is drawn.
            if (!args.Viewport.GetWorldToScreenScale(Location, out var rad) || rad <= 0.0)
            {
                args.Pipeline.DrawPoint(Location, PointStyle.RoundControlPoint, 4, args.Color);
            }
            else if (!args.Viewport.GetFrustumNearPlane(out var rc))
            {
                args.Pipeline.DrawPoint(Location, PointStyle.RoundControlPoint, 4, args.Color);
            }
            else
            {
                rc.Origin = Location;
                // num2 is 8 pixels converted to world units at the source.
                double num2 = 8.0 / rad;
                args.Pipeline.DrawCircle(new Circle(rc, num2), args.Color, 2);
                // A slash across the circle shows that no direction is set.
                if (Vector == Vector3d.Unset || Vector.IsZero)
                {
                    Point3d p0 = rc.PointAt(num2, num2, 0.0);
                    Point3d p1 = rc.PointAt(-num2, -num2, 0.0);
                    args.Pipeline.DrawLine(p0, p1, args.Color, 2);
                    return;
                }
                double num3 = Vector.Length;
                // The arrow tip lies along Vector at a distance of its length plus num2 from
                // Location. For example, length 4 and num2 1 give the factor 5/4, placing the tip
                // 5 units out. The marker size len*rad is the vector's length in pixels.
                Point3d p2 = Location + (num2 + num3) / num3 * Vector;
                args.Pipeline.DrawMarker(p2, Vector, args.Color, 2, num3 * rad, System.Math.PI);
            }
        }
    }
}
