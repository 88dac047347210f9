/*
 * A Graph Mapper graph that reads its output off a stored NURBS curve, returning the curve's Y
 * where it crosses a given X. The default curve is the diagonal from (0,0) to (1,1), which gives
 * an identity mapping. Duplicates and the constructor both copy the curve they are given.
 */
using Grasshopper.Kernel.Graphs;
using Rhino.Geometry;
using System;
using System.Drawing;
using Rhino.Geometry.Intersect;
using System.Linq;

namespace Heteroptera.Components.Maths.B
{

    public class Mapper_curve : GH_AbstractGraph
    {

        private NurbsCurve C;

        public Mapper_curve() : base("Curve Mapper", "GH_CustomEventServer Curve Matter")
        {
            C = new Line(0, 0, 0, 1, 1, 0).ToNurbsCurve();
        }

        protected override GH_AbstractGraph CreateDerivedDuplicate()
        {
            return new Mapper_curve(C.DuplicateCurve());
        }

        public Mapper_curve(Curve c) : base("Curve Mapper", "GH_CustomEventServer Curve Matter")
        {
            C = c.DuplicateCurve().ToNurbsCurve();
        }

        public override double ValueAt(double t)
        {
            var world = Plane.WorldYZ;
            world.OriginX = t;
            // The world YZ plane moved to x = t cuts the curve. The first hit's Y is the result,
            // and 0 is returned when there is none.
            var its = Intersection.CurvePlane(C, world, 0.001);
            if (its == null || its.Count == 0) return 0;
            return its[0].PointA.Y;
        }

        protected override void UpdateEquation()
        {
            // Cached values are cleared before the base update so the graph is re-evaluated.
            ClearCaches();
            base.UpdateEquation();
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Only the X and Y of each control point and the degree are stored, with the points
            // flattened into one x,y array.
            writer.SetDoubleArray("points", C.Points.SelectMany(i => new[] {i.X, i.Y}).ToArray());
            writer.SetInt32("deg", C.Degree);
            return true;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            var deg = reader.GetInt32("deg");
            var da = reader.GetDoubleArray("points");
            var pts = new System.Collections.Generic.List<Point3d>();
            // Pairs are read back as control points on z = 0 and rebuilt with NurbsCurve.Create.
            // The knots and weights therefore come from that call rather than from the saved
            // curve.
            for (var i = 0; i < da.Length / 2; i++)
            {
                pts.Add(new Point3d(da[i * 2],da[i*2+1],0));
            }
            C = NurbsCurve.Create(false, deg, pts);
            return true;
        }


        public override Guid GraphTypeID => new Guid("231033a5-b9d6-4233-a93e-2541a8e8a754");

        public override Image Icon_16x16 => Properties.Resources.GCurve;

        public override bool IsValid => true;
    }

}
