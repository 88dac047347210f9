/*
 * Decides which input points survive, favouring points near a set of attractor points and curves.
 * Each point gets one score from the geometric mean of its distances to all attractors. Scores are
 * normalized so the nearest point maps to 1 and the farthest to 0. Poss then jitters each score by
 * the Randomness amount and compares it with a threshold set by Possibility. The generator is
 * reset only when a seed is supplied; otherwise it keeps running across solves.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.D
{
    public class Possibility_By_Attractor : Heteroptera_Component
    {
        System.Random _rnd = new Random();

        /// <summary>
        /// Initializes a new instance of the Possibility_By_Attractor class.
        /// </summary>
        public Possibility_By_Attractor()
          : base("Possib^A", "Calculates the possibility of existing points by their adjacency to set of attractors ")
        {
        }
        protected override Bitmap Icon => Resources.r_ProbilityGeo;
        public override System.Guid ComponentGuid => new Guid("{ec99b9a5-e0bb-4b2a-8f22-cf6a70d3268e}");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Points to affect", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Attractors", "J", "Set of points or curves to define attractor system by", GH_ParamAccess.list);
            pManager.AddNumberParameter("Randomness", "R", "Randomness value for existence likelihood (0~1)", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Possibility", "P", "Possibility value for existence likelihood (0~1)", GH_ParamAccess.item, 0.3);
            pManager.AddIntegerParameter("Seed", "S", "Seed Number for randomization", GH_ParamAccess.item);

            // The attractor tree is neither flattened nor grafted.
            pManager[1].DataMapping = GH_DataMapping.None;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("Points", "P", "Possible points ", GH_ParamAccess.list);
            pManager.Register_BooleanParam("Possibility", "P", "Possibility of source points", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            #region Attzil

            int nn = 0;
            double randomness = 0;
            double possz = 0;
            List<Point3d> points = new List<Point3d>();
            List<IGH_Goo> attractors = new List<IGH_Goo>();
            
            da.GetDataList(0, points);
            da.GetDataList(1, attractors);

            // Without a seed the generator is left as it is, so unseeded outcomes change between
            // solves. A seed restarts it for repeatable results.
            if (da.GetData(4, ref nn))
            {
                _rnd = new Random(nn);
            }

            da.GetData(3, ref possz); da.GetData(2, ref randomness);

            // Only GH_Curve and GH_Point items are used; other geometry in the attractor list is
            // ignored.
            List<Curve> attrc = attractors.OfType<GH_Curve>().ToList().Select(s => s.Value).ToList();
            List<Point3d> attrp = attractors.OfType<GH_Point>().ToList().Select(s => s.Value).ToList();

            List<double> attrpr = new List<double>();

            foreach (Point3d sp in points)
            {
                List<double> dd = attrp.Select(p => p.DistanceTo(sp)).ToList();
                foreach (Curve crvv in attrc)
                {
                    // Distance to a curve is measured to its closest point, found at curve
                    // parameter r.
                    crvv.ClosestPoint(sp, out double r);
                    dd.Add(sp.DistanceTo(crvv.PointAt(r)));
                }
                double sum = 1;
                // nnn is a double, so 1 / nnn is a real division. With an int, it would be 0 for
                // more than one attractor.
                double nnn = dd.Count;
                foreach (double tt in dd)
                {
                    sum *= tt;
                }
                // The exponent is (1/n)/100, so the score is the geometric mean of the distances
                // raised to 1/100. For example, distances 4 and 9 give sqrt(36) = 6, then 6^0.01 ≈
                // 1.018. This keeps the order of the scores, and a zero distance gives 0.
                attrpr.Add(Math.Pow(sum, (1 / nnn) / 100));
            }


            // The interval runs from the largest score to the smallest, so NormalizedParameterAt
            // gives 0 for the farthest point and 1 for the nearest.
            Interval I = new Interval(attrpr.Max(), attrpr.Min());

            var ae = attrpr.Select(cx => I.NormalizedParameterAt(cx)).ToList();

            var posprob = ae.Select(rr => Poss(rr, randomness, possz)).ToList();

            // Points and posprob share index order, so the index lambda keeps exactly the points
            // whose draw came out true.
            var rss = points.Where((n, i) => posprob[i]).ToList();

            da.SetDataList(0, rss);
            da.SetDataList(1, posprob);
            #endregion
        }

        /// <summary>
        /// Adds a uniform offset in [-r, r) to score a and returns true when the result exceeds 1 -
        /// p. For example, a = 0.8, r = 0.5, p = 0.3 is true whenever d &gt; -0.2, a 60% chance.
        /// </summary>
        private bool Poss(double a, double r, double p)
        {
            double d = (_rnd.NextDouble() * 2) - 1;
            a += r * d;
            return a > 1 - p;
        }
    }
}
