/*
 * Models a point source whose push on any sample point is shaped by a Gaussian of width Distance
 * and scaled by Charge. Force takes the vector from the sample point to the source and hands it to
 * VectorX.GaussianProject. Write and Read store the source coordinates, charge and width under
 * fixed keys. DrawViewportWires draws the source with screen-sized circles and glyphs: one line
 * for zero charge, rotated markers for negative charge and plain markers for positive charge.
 */
using System;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace Heteroptera.Kernel.FieldBasis
{
    class Field_Gaussian : GH_FieldElement
    {
        #region Vars

        /// <summary>
        /// The source position, which is also the centre used by BoundingBox and IsCoincident.
        /// </summary>
        private Point3d m_location;
        /// <summary>
        /// The width passed to GaussianProject and the world radius of the outer preview circle.
        /// </summary>
        private double _mDistance;
        private double m_charge;

        #endregion

        #region Constructors

        /// <summary>
        /// These defaults of width 2 and charge 1 match the fallbacks Read sets before it loads
        /// stored values.
        /// </summary>
        public Field_Gaussian()
        {
            _mDistance = 2;
            m_charge = 1;
        }
        #endregion

        #region Guid
        public override IGH_FieldElement Duplicate()
        {
            // The copy reuses the same Limits value and copies every other setting through its
            // property.
            return new Field_Gaussian()
            {
                Distance = Distance,
                IsLimited = IsLimited,
                Limits = Limits,
                Location = Location,
                Charge = Charge,
            };
        }
        #endregion 

        #region Interface

        public Point3d Location
        {
            get { return m_location; }
            set { m_location = value; }
        }
        public double Charge
        {
            get { return m_charge; }
            set { m_charge = value; }
        }
        public double Distance
        {
            get { return _mDistance; }
            set { _mDistance = value; }
        }

        public override Guid ElementGuid => new("{F4A9DF9F-6F3A-48C3-912A-00565C6193E9}");

        #endregion

        #region Getters

        /// <summary>
        /// The box has zero size because the element has no extent beyond its source point.
        /// </summary>
        public override BoundingBox BoundingBox => new(m_location, m_location);

        public override bool IsCoincident(Point3d point, double tolerance)
        {
            return (Location.DistanceTo(point) <= tolerance);
        }

        public override Vector3d Force(Point3d location)
        {
            // A zero charge returns early, skipping the vector work whose result would be scaled
            // to zero anyway.
            if (m_charge == 0)
            {
                return Vector3d.Zero;
            }

            // The vector runs from the sample point toward the source, so its sign follows source
            // minus sample.
            Vector3d vector = m_location - location;
            // At the source itself the direction is undefined, so the force there is zero.
            if (vector.IsTiny(1E-64))
            {
                return Vector3d.Zero;
            }

            VectorX v = new VectorX(vector);

            return v.GaussianProject(_mDistance)*m_charge;
        }
        #endregion

        #region IO
        public override bool Write(GH_IWriter writer)
        {
            writer.SetDouble("X", Location.X);
            writer.SetDouble("Y", Location.Y);
            writer.SetDouble("Z", Location.Z);
            writer.SetDouble("Charge", Charge);
            writer.SetDouble("Distance", Distance);

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // These defaults are set first because TryGetDouble leaves the target unchanged when a
            // key is absent. Data without Charge or Distance then loads as 1 and 2.
            Charge = 1;
            Distance = 2;

            // The coordinates are read with GetDouble with no fallback, unlike Charge and
            // Distance.
            Location = new Point3d(
                reader.GetDouble("X"),
                reader.GetDouble("Y"),
                reader.GetDouble("Z"));
         
            reader.TryGetDouble("Charge",ref m_charge);
            reader.TryGetDouble("Distance", ref _mDistance);

            return base.Read(reader);
        }
        #endregion

        #region Workbench
        public override void DrawViewportWires(GH_PreviewWireArgs args)
        {
            double rad;
            // rad is the screen scale at the source. The divisions below turn pixel sizes into
            // world lengths. When the scale is unavailable or not positive, only a point is drawn.
            if (!args.Viewport.GetWorldToScreenScale(Location, out rad) || rad <= 0.0)
            {
                args.Pipeline.DrawPoint(Location, PointStyle.RoundControlPoint, 4, args.Color);
                return;
            }

            if (!args.Viewport.GetFrustumNearPlane(out Plane plane))
            {
                args.Pipeline.DrawPoint(Location, PointStyle.RoundControlPoint, 4, args.Color);
                return;
            }

            // The near frustum plane, moved to the source, keeps the glyphs facing the viewer.
            plane.Origin = Location;
            // These radii stay a fixed size on screen: 3, 8 and 15 pixels. For example, with rad
            // 2, rad1 is 4 world units.
            double rad0 = 3.0 / rad;
            double rad1 = 8.0 / rad;
            double rad2 = 15.0 / rad;
            args.Pipeline.DrawCircle(new Circle(plane, rad0), args.Color, 2);
            args.Pipeline.DrawCircle(new Circle(plane, rad1), args.Color, 2);
            // This circle uses the world distance, so its on-screen size changes with zoom, unlike
            // the two circles above.
            args.Pipeline.DrawCircle(new Circle(plane, Distance), args.Color, 1);

            if (Charge == 0)
            {
                // Zero charge is drawn as a single diagonal stroke across the 8-pixel circle.
                Point3d p00 = plane.PointAt(rad1, rad1, 0.0);
                Point3d p01 = plane.PointAt(-rad1, -rad1, 0.0);
                args.Pipeline.DrawLine(p00, p01, args.Color, 2);
                return;
            }

            if (Charge < 0)
            {
                // Negative charge places four markers at the corners of a 15-pixel square, each
                // rotated by π.
                Point3d p00s = plane.PointAt(rad2, rad2, 0.0);
                Point3d p01s = plane.PointAt(-rad2, rad2, 0.0);
                Point3d p11s = plane.PointAt(-rad2, -rad2, 0.0);
                Point3d p10s = plane.PointAt(rad2, -rad2, 0.0);

                args.Pipeline.DrawMarker(p00s, p00s - Location, args.Color, 2, 10, Math.PI);
                args.Pipeline.DrawMarker(p01s, p01s - Location, args.Color, 2, 10, Math.PI);
                args.Pipeline.DrawMarker(p11s, p11s - Location, args.Color, 2, 10, Math.PI);
                args.Pipeline.DrawMarker(p10s, p10s - Location, args.Color, 2, 10, Math.PI);
                return;
            }

            // Positive charge places four unrotated markers at the corners of the 8-pixel square.
            Point3d p00s0 = plane.PointAt(rad1, rad1, 0.0);
            Point3d p01s1 = plane.PointAt(-rad1, rad1, 0.0);
            Point3d p11s1 = plane.PointAt(-rad1, -rad1, 0.0);
            Point3d p10s1 = plane.PointAt(rad1, -rad1, 0.0);

            args.Pipeline.DrawMarker(p00s0, p00s0 - Location, args.Color, 2, 10);
            args.Pipeline.DrawMarker(p01s1, p01s1 - Location, args.Color, 2, 10);
            args.Pipeline.DrawMarker(p11s1, p11s1 - Location, args.Color, 2, 10);
            args.Pipeline.DrawMarker(p10s1, p10s1 - Location, args.Color, 2, 10);
        }
        #endregion
    }
}
