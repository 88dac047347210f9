/*
 * A Graph Mapper graph that maps 0..1 symmetrically about 0.5 using a quadratic curve from (0,0)
 * through (E, 1 − E) to (1,1). Setting E rebuilds the curve, and the single horizontally
 * constrained grip drives E. Only E is saved and loaded.
 */
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using System;
using Rhino.Geometry.Intersect;
using static System.Double;
using static System.Math;

namespace Heteroptera.Components.Maths.B
{

    public class Mapper_BiCubic : GH_AbstractGraph
    {

        private Curve C;
        private double _e;

        public Mapper_BiCubic() : base("Bipolarity", "Bipolar Mapping")
        {
            E = 0.25;
        }

        public override Guid GraphTypeID => new Guid("{25DEE1EE-B216-451E-ABC6-7F3DA7071E36}");


        public override Image Icon_16x16 => Properties.Resources.GCubic;

        public override bool IsValid => true;

        public override double ValueAt(double t)
        {
            // t is folded into its distance from 0.5 on a 0..1 scale. The curve's Y at that
            // distance is halved and placed on t's side of 0.5. For example, t = 0.75 gives a
            // distance of 0.5, and a curve value of 0.3 returns 0.65. When there is no hit, the
            // result is 0.
            double range = Math.Abs(t - .5) * 2;

            var world = Plane.WorldYZ;
            world.OriginX = range;
            var intersect = Intersection.CurvePlane(C, world, 0.001);
            if (intersect == null || intersect.Count == 0)
                return 0;
            var v1 = intersect[0].PointA.Y / 2;
            return .5 + (t > .5 ? v1 : -v1);
        }

        protected override void CreateGrips()
        {
            // The grip starts at x = 0.25, matching the default E, and can move only horizontally.
            AddGrip(new GH_GraphGrip(0.25, 0.5, GH_GripConstraint.horizontal));
        }

        protected override GH_AbstractGraph CreateDerivedDuplicate()
        {
            return new Mapper_BiCubic(_e);
        }

        protected override void UpdateEquation()
        {
            E = Grips[0].X;
        }

        private Mapper_BiCubic(double d) : base("Bipolarity", "Bipolar Mapping")
        {

            E = d;
        }

        public double E
        {
            get => _e;

            set
            {
                _e = value;
                // The curve is rebuilt whenever E changes, so ValueAt always uses the current
                // value.
                C = MakeCurve(_e);
            }
        }

        Curve MakeCurve(double t)
        {
            return Curve.CreateControlPointCurve(new Point3d[]
            {
                new Point3d(0, 0, 0), new Point3d(t, 1 - t, 0), new Point3d(1, 1, 0)
            },2);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDouble("e", _e);
            return true;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            E = reader.GetDouble("e");
            return true;
        }
    }
}
