/*
 * An abstract field element whose push on a point depends only on the offset that the subclass's
 * GetDistance returns and on Depth, Distance and Charge. Force measures that offset and returns
 * zero beyond Distance. Otherwise it scales the unit offset direction by Charge and by a tanh ramp
 * inside Depth or a Gaussian falloff between Depth and Distance. Write and Read store the three
 * values by key, and the viewport preview draws both radii around GetCenter, with markers that
 * show the sign of Charge.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino.Display;
using Rhino.Geometry;
using System;
using A = Heteroptera.Components.Vectors.A;

namespace Heteroptera.Kernel.FieldBasis {
    abstract class FieldTrap : GH_FieldElement {
        public double Depth { get; set; } = 0;
        public double Distance { get; set; }
        public double Charge { get; set; }

        /// <summary>
        /// Set by SelectSolver from Depth; both constructors and Read call SelectSolver after they
        /// set Depth.
        /// </summary>
        private Func<double, double> MatchSolver;

        public FieldTrap(double depth) : base() {
            IsLimited = false;
            Depth = depth;
            SelectSolver();
        }

        public FieldTrap() : base() {
            IsLimited = false;
            Depth = 0;
            SelectSolver();
        }

        public override bool IsCoincident(Point3d point, double tolerance) {
            return false;
        }

        public abstract Vector3d GetDistance(Point3d p);
        public abstract Point3d GetCenter { get; }

        public override BoundingBox BoundingBox => BoundingBox.Empty;

        public override Vector3d Force(Point3d location) {
            Vector3d vector = GetDistance(location);
            double d = vector.Length;
            // Points farther than Distance feel nothing; a point exactly at Distance is still
            // inside.
            if (d > Distance) {
                return Vector3d.Zero;
            }
            vector.Unitize();
            // Inside Depth the strength ramps from 0 at the center to tanh(e), about 0.99, at d =
            // Depth; e.g. Depth 2 and d 1 give tanh(1.36) ≈ 0.88. Beyond Depth the distance is
            // rescaled so that Depth maps to 0 and Distance to 1 before the Gaussian; e.g. Depth
            // 2, Distance 6 and d 4 give 0.5. With Depth 0 the tanh branch is never taken, because
            // d is never negative.
            return (d < Depth ?
                Math.Tanh(Math.E * d / Depth) : A.VectorX.GaussianUnit((d - Depth) / (Distance - Depth)))
                * Charge * vector;
        }

        double solverDepth(double d) {
            return d < Depth ? Math.Tanh(Math.E * d / Depth) : A.VectorX.GaussianUnit((d - Depth) / (Distance - Depth));
        }
        double solverNeat(double d) {
            return A.VectorX.GaussianUnit(d / Distance);
        }
        void SelectSolver() {
            // Depths below 0.01 use the plain Gaussian over the whole Distance, which avoids
            // dividing by a near-zero Depth in the tanh ramp.
            MatchSolver = Depth < 0.01 ? solverNeat : solverDepth;
        }


        public override bool Write(GH_IWriter writer) {
            writer.SetDouble("Distance", Distance);
            writer.SetDouble("Charge", Charge);
            writer.SetDouble("Depth", Depth);
            return true;
        }

        public override bool Read(GH_IReader reader) {
            Distance = reader.GetDouble("Distance");
            Charge = reader.GetDouble("Charge");
            Depth = reader.GetDouble("Depth");
            // Re-selects the solver because Depth has just been replaced.
            SelectSolver();
            return true;
        }

        public override void DrawViewportWires(GH_PreviewWireArgs args) {
            Point3d center = GetCenter;
            // Falls back to a small dot when the view cannot give a positive pixels-per-unit scale
            // at the center.
            if(!args.Viewport.GetWorldToScreenScale(center, out double scale) || scale <= 0.0) {
                args.Pipeline.DrawPoint(center, PointStyle.RoundSimple, 4, args.Color);
                return;
            }
            if(!args.Viewport.GetFrustumNearPlane(out Plane plane)) {
                args.Pipeline.DrawPoint(center, PointStyle.RoundSimple, 4, args.Color);
                return;
            }
            // The near frustum plane faces the camera, so moving its origin to the center makes
            // the circles and markers below face the viewer.
            plane.Origin = center;
            const double adjustment = 8.0;
            // pixel is the world length of about 8 screen pixels at the center; mED pulls the
            // negative-charge markers that far in from Depth.
            double pixel = adjustment / scale;
            double mIN = Depth;
            double mED = Depth - pixel;

            // The Depth circle is drawn thicker than the outer Distance circle.
            args.Pipeline.DrawCircle(new Circle(plane, Depth), args.Color, 2);
            args.Pipeline.DrawCircle(new Circle(plane, Distance), args.Color, 1);
            // Zero charge shows one diagonal stroke; negative charge puts markers rotated by π at
            // the pulled-in diagonal corners, and positive charge puts unrotated markers at the
            // Depth corners, each aimed along its outward diagonal.
            if (Charge == 0.0) {
                var left = plane.PointAt(mIN, mIN);
                var right = plane.PointAt(-mIN, -mIN);
                args.Pipeline.DrawLine(left, right, args.Color, 2);
            } else if (Charge < 0.0) {
                var p1 = plane.PointAt(mED, mED);
                var p2 = plane.PointAt(-mED, mED);
                var p3 = plane.PointAt(-mED, -mED);
                var p4 = plane.PointAt(mED, -mED);
                args.Pipeline.DrawMarker(p1, p1 - center, args.Color, 2, 10, Math.PI);
                args.Pipeline.DrawMarker(p2, p2 - center, args.Color, 2, 10, Math.PI);
                args.Pipeline.DrawMarker(p3, p3 - center, args.Color, 2, 10, Math.PI);
                args.Pipeline.DrawMarker(p4, p4 - center, args.Color, 2, 10, Math.PI);
            } else {
                var p1 = plane.PointAt(mIN, mIN);
                var p2 = plane.PointAt(-mIN, mIN);
                var p3 = plane.PointAt(-mIN, -mIN);
                var p4 = plane.PointAt(mIN, -mIN);
                args.Pipeline.DrawMarker(p1, p1 - center, args.Color, 2, 10);
                args.Pipeline.DrawMarker(p2, p2 - center, args.Color, 2, 10);
                args.Pipeline.DrawMarker(p3, p3 - center, args.Color, 2, 10);
                args.Pipeline.DrawMarker(p4, p4 - center, args.Color, 2, 10);
            }
        }
    }
}
