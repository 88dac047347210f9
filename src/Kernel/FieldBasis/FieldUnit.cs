/*
 * Field elements that each turn a sample point into a force vector, together with their copying,
 * storage and identity. Three of them work from a curve: they find the closest curve parameter to
 * the sample, then shape the tangent, the curvature or the offset to that anchor by Charge and a
 * Gaussian of the anchor distance. Field_Booster combines two existing fields sampled at the same
 * point. Field_Drag pushes along a fixed vector with a falloff around one location and draws its
 * own preview. The classes that override Write and Read store their own values under fixed keys
 * and then hand off to the base implementation.
 */
using Grasshopper.Kernel;

using GH_IO.Serialization;

using Grasshopper.Kernel.Types;
using A = Heteroptera.Components.Vectors.A;
using Rhino.Display;
using Rhino.Geometry;

using System;

namespace Heteroptera.Kernel.FieldBasis {
    /// <summary>
    /// Pushes along the curve's tangent at the closest point, optionally faded with distance and
    /// tilted toward or away from the sample.
    /// </summary>
    class Field_Along : GH_FieldElement {
        public Curve BaseCauve;

        public double Distance;

        public double Charge;

        public double RotationAngle;

        public Field_Along(Curve baseCauve, double distance, double roughCharge, double rotationAngle) {
            BaseCauve = baseCauve;
            Distance = distance;
            Charge = roughCharge;
            RotationAngle = rotationAngle;
        }

        public override bool Write(GH_IWriter writer) {
            // The curve is written only when it converts to bytes, and Read keeps the current
            // curve when the "Curve" key is absent, so a missing curve does not fail either call.
            byte[] array = GH_Convert.CommonObjectToByteArray(BaseCauve);
            if (array != null) {
                writer.SetByteArray("Curve", array);
            }

            writer.SetDouble("Distance", Distance);
            writer.SetDouble("Charge", Charge);
            writer.SetDouble("Angle", RotationAngle);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader) {
            if (reader.ItemExists("Curve")) {
                BaseCauve = GH_Convert.ByteArrayToCommonObject<Curve>(reader.GetByteArray("Curve"));
            }

            Distance = reader.GetDouble("Distance");
            Charge = reader.GetDouble("Charge");
            RotationAngle = reader.GetDouble("Angle");
            return base.Read(reader);
        }

        /// <summary>
        /// Parameterless constructor, used by Duplicate's object initializer.
        /// </summary>
        Field_Along() { }
        public override IGH_FieldElement Duplicate() {
            // The copy refers to the same Curve object as this element, not to a duplicate of it.
            Field_Along field = new Field_Along() {
                BaseCauve = BaseCauve,
                Charge = Charge,
                RotationAngle = RotationAngle,
                Distance = Distance,
                IsLimited = base.IsLimited,
                Limits = base.Limits,
            };
            return field;
        }

        public override Vector3d Force(Point3d location) {
            // Zero charge returns early, which also skips the closest-point search.
            if (Charge == 0) { return Vector3d.Zero; }
            BaseCauve.ClosestPoint(location, out var t);

            // TangentAt gives a unit tangent, so without a Distance falloff the force's length is
            // |Charge|.
            var vector = BaseCauve.TangentAt(t);
            var a = BaseCauve.PointAt(t); // anchor
            var b = location - a; // Trend Vector 
            var l = b.Length;
            // A Distance of zero or less turns the falloff off, giving full strength at any
            // distance from the curve.
            if (Distance > 0) {
                vector *= A.VectorX.Gaussian(l, Distance);
            }
            if (RotationAngle != 0) {
                // The axis is perpendicular to both the tangent and the anchor-to-sample vector,
                // so the tangent turns within their common plane, toward or away from the sample
                // depending on the sign of RotationAngle.
                vector.Rotate(RotationAngle, Vector3d.CrossProduct(vector, b));
            }
            return (vector * Charge);
        }

        public override Guid ElementGuid {
            get {
                return new Guid("{D765B7FC-0457-425C-9C6D-5DA022B7ACC7}");
            }
        }

        public override BoundingBox BoundingBox {
            get;
        }
    }

    /// <summary>
    /// Rescales a base field by its own magnitude plus a power of a second field's magnitude.
    /// </summary>
    class Field_Booster : GH_FieldElement {
        public GH_Field BaseField;
        public GH_Field Booster;
        public double BoostValue;

        public Field_Booster(GH_Field baseField, GH_Field booster, double boost) {
            BaseField = baseField;
            Booster = booster;
            // Negative boosts are clamped to 0; with exponent 0 the booster term is always 1.
            BoostValue = Math.Max(boost, 0);
            IsLimited = false;
        }

        public override IGH_FieldElement Duplicate() {
            return new Field_Booster(BaseField, Booster, BoostValue);
        }

        public override Vector3d Force(Point3d location) {
            var baseVector = BaseField.TensorAt(location);
            var mutiplier = Booster.TensorAt(location).Length;
            // The base vector is multiplied by a scalar, so its direction is kept and its length
            // becomes |base| × (|base| + |booster|^BoostValue); e.g. base (3,0,0), booster length
            // 2 and BoostValue 2 give 3 + 4 = 7 and a result of (21,0,0).
            var darny = baseVector.Length + Math.Pow(mutiplier, BoostValue);
            return baseVector * darny;
        }

        public override Guid ElementGuid {
            get {
                return new Guid("{596A78AB-AA1D-4686-9E6E-333104F5B6F1}");
            }
        }

        public override BoundingBox BoundingBox => BoundingBox.Empty;
    }

    /// <summary>
    /// Pushes along the reversed curvature vector at the closest curve point, fading with distance
    /// from that point.
    /// </summary>
    class Field_Curvature : GH_FieldElement {
        public Curve BaseCauve;

        public double Distance;

        public double Charge;

        public Field_Curvature(Curve baseCauve, double distance, double charge) {
            BaseCauve = baseCauve;
            Distance = distance;
            Charge = charge;
        }

        public override bool Write(GH_IWriter writer) {
            byte[] array = GH_Convert.CommonObjectToByteArray(BaseCauve);
            if (array != null) {
                writer.SetByteArray("Curve", array);
            }

            writer.SetDouble("Distance", Distance);
            writer.SetDouble("Charge", Charge);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader) {
            if (reader.ItemExists("Curve")) {
                BaseCauve = GH_Convert.ByteArrayToCommonObject<Curve>(reader.GetByteArray("Curve"));
            }

            Distance = reader.GetDouble("Distance");
            Charge = reader.GetDouble("Charge");
            return base.Read(reader);
        }

        public override IGH_FieldElement Duplicate() {
            // DuplicateCurve gives the copy its own curve geometry.
            var field = new Field_Curvature(BaseCauve.DuplicateCurve(), Distance, Charge);
            field.IsLimited = IsLimited;
            field.Limits = this.Limits;
            return field;

        }

        public override Vector3d Force(Point3d location) {
            if (Charge == 0) { return Vector3d.Zero; }
            BaseCauve.ClosestPoint(location, out var t);
            // CurvatureAt points toward the center of curvature with length 1/radius; negating it
            // points away from that center, and tighter bends give stronger pushes.
            var vector = -BaseCauve.CurvatureAt(t);
            // Straight stretches have no curvature, so they give no force.
            if (vector.IsTiny(1e-64)) { return Vector3d.Zero; }
            var anchor = BaseCauve.PointAt(t);
            var trend = anchor - location;
            // Here the Gaussian is applied whatever the sign of Distance.
            return vector * Charge * A.VectorX.Gaussian(trend.Length, Distance);
        }

        public override Guid ElementGuid {
            get {
                return new Guid("{82DB0E60-6CA9-4EB4-88E5-F6BC2413495B}");
            }
        }

        public override BoundingBox BoundingBox {
            get;
        }
    }

    /// <summary>
    /// Pushes along the anchor-to-sample direction, optionally faded with distance and swung around
    /// the curve's tangent.
    /// </summary>
    class Field_Curve : GH_FieldElement {
        public Curve BaseCauve;

        public double Distance;

        public double Charge;

        public double RotationAngle;

        public Field_Curve(Curve baseCauve, double distance, double charge, double rotationAngle) {
            BaseCauve = baseCauve;
            Distance = distance;
            Charge = charge;
            RotationAngle = rotationAngle;
        }

        public override bool Write(GH_IWriter writer) {
            byte[] array = GH_Convert.CommonObjectToByteArray(BaseCauve);
            if (array != null) {
                writer.SetByteArray("Curve", array);
            }

            writer.SetDouble("Distance", Distance);
            writer.SetDouble("Charge", Charge);
            writer.SetDouble("Angle", RotationAngle);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader) {
            if (reader.ItemExists("Curve")) {
                BaseCauve = GH_Convert.ByteArrayToCommonObject<Curve>(reader.GetByteArray("Curve"));
            }

            Distance = reader.GetDouble("Distance");
            Charge = reader.GetDouble("Charge");
            RotationAngle = reader.GetDouble("Angle");
            return base.Read(reader);
        }

        public override IGH_FieldElement Duplicate() {
            var field = new Field_Curve(BaseCauve.DuplicateCurve(), Distance, Charge, RotationAngle);
            field.IsLimited = IsLimited;
            field.Limits = this.Limits;
            return field;
        }

        public override Vector3d Force(Point3d location) {
            if (Charge == 0) { return Vector3d.Zero; }
            BaseCauve.ClosestPoint(location, out var t);
            var a = BaseCauve.PointAt(t); // anchor
            var b = location - a; // Trend Vector 
            var l = b.Length;
            // The length is taken before unitizing, so the falloff uses the true distance while
            // the force's length comes only from Charge and the Gaussian.
            b.Unitize();
            if (Distance > 0) {
                b *= A.VectorX.Gaussian(l, Distance);
            }
            if (RotationAngle != 0) {
                // Rotating about the tangent swings the push around the curve; e.g. RotationAngle
                // π/2 turns the outward push perpendicular to both the tangent and the original
                // direction.
                b.Rotate(RotationAngle, BaseCauve.TangentAt(t));
            }
            return (b * Charge);
        }

        public override Guid ElementGuid {
            get {
                return new Guid("{6D39BB3E-993C-4AC4-8C89-C13AF0125856}");
            }
        }

        public override BoundingBox BoundingBox {
            get;
        }
    }

    /// <summary>
    /// Pushes along a fixed vector, with strength falling off with distance from Location.
    /// </summary>
    class Field_Drag : GH_FieldElement {
        public Point3d Location { get; private set; }

        public Vector3d Vector { get; private set; }
        public double Radius { get; private set; }

        public Field_Drag(Point3d location, Vector3d vector, double radius) {
            Location = location;
            Vector = vector;
            Radius = radius;
        }

        /// <summary>
        /// Unset values mark an element with no vector yet; both Force and the preview treat an
        /// unset vector as no push.
        /// </summary>
        public Field_Drag() {
            Vector = Vector3d.Unset;
            Location = Point3d.Unset;
            Radius = 0;
        }

        public override IGH_FieldElement Duplicate() {
            var cls = new Field_Drag {
                IsLimited = IsLimited,
                Limits = Limits,
                Location = this.Location,
                Vector = this.Vector,
                Radius = this.Radius
            };
            return cls;
        }

        public override Guid ElementGuid {
            get {
                return new Guid("{616E816D-BB96-4C60-8636-E97B325DFE4C}");
            }
        }

        public override BoundingBox BoundingBox {
            get {
                return new BoundingBox(this.Location, this.Location);
            }
        }

        public override bool IsCoincident(Point3d point, double tolerance) {
            return Location.DistanceTo(point) <= tolerance;
        }

        public override Vector3d Force(Point3d location) {
            // An unset or near-zero vector yields no force.
            if (Vector == Vector3d.Unset || Vector.IsTiny(1e-64)) { return Vector3d.Zero; }
            var d = Location.DistanceTo(location);
            // Only the stored vector, the scalar distance from Location and Radius reach
            // GaussianProject; the sample's direction from Location does not enter.
            return new A.VectorX(Vector).GaussianProject(d, Radius);
        }

        public override bool Write(GH_IWriter writer) {
            // Point and vector are written as separate scalar components under fixed keys, which
            // Read puts back together in the same order.
            writer.SetDouble("LX", Location.X);
            writer.SetDouble("LY", Location.Y);
            writer.SetDouble("LZ", Location.Z);
            writer.SetDouble("VX", Vector.X);
            writer.SetDouble("VY", Vector.Y);
            writer.SetDouble("VZ", Vector.Z);
            writer.SetDouble("Radius", Radius);

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader) {
            Location = new Point3d(reader.GetDouble("LX"), reader.GetDouble("LY"), reader.GetDouble("LZ"));
            Vector = new Vector3d(reader.GetDouble("VX"), reader.GetDouble("VY"), reader.GetDouble("VZ"));
            Radius = reader.GetDouble("Radius");
            return base.Read(reader);
        }

        public override void DrawViewportWires(GH_PreviewWireArgs args) {
            if (!args.Viewport.GetWorldToScreenScale(Location, out var scale) || scale <= 0.0) {
                args.Pipeline.DrawPoint(Location, PointStyle.RoundSimple, 4, args.Color);
                return;
            }
            if (!args.Viewport.GetFrustumNearPlane(out Plane plane)) {
                args.Pipeline.DrawPoint(Location, PointStyle.RoundSimple, 4, args.Color);
                return;
            }
            plane.Origin = Location;
            double adjustment2 = 8.0;
            // mIN is the world length of about 8 screen pixels, so the inner ring keeps the same
            // screen size at any zoom.
            double mIN = adjustment2 / scale;

            args.Pipeline.DrawCircle(new Circle(plane, mIN), args.Color, 2);
            args.Pipeline.DrawCircle(new Circle(plane, Radius), args.Color, 1);
            if (Vector == Vector3d.Unset || Vector.IsZero) {
                var left = plane.PointAt(mIN, mIN);
                var right = plane.PointAt(-mIN, -mIN);
                args.Pipeline.DrawLine(left, right, args.Color, 2);
            } else {
                Vector3d v = Vector; v.Unitize();
                // The arrow sits just outside the inner ring, a third of Radius further along the
                // vector; multiplying by scale turns that third of Radius from world units into
                // pixels for the marker size.
                var D = Radius / 3;
                var p = Location + v * (mIN + D);
                args.Pipeline.DrawMarker(p, v, args.Color, 2, D * scale, Math.PI);
            }
        }
    }

}
