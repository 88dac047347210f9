/*
 * Traces a route through a point network that follows a guide curve, and returns it as node
 * indices and as a polyline. SolveInstance starts at the node nearest the curve's start. It then
 * keeps moving to the neighbour that Dist scores highest, which favours nodes lying further along
 * the curve and close to it. The walk stops at the node nearest the curve's end or at the step
 * cap, and Checkroute then cuts out any loop where the walk revisits a node.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino.Collections;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Networks.D_Search
{
    public class Networt_Matching_Path : Heteroptera_Component
    {
		public Networt_Matching_Path() : base("MatchingPath", "Find the closest network path related to the given curve")
        {
        }
        protected override Bitmap Icon => Resources.PathFind;
        public override Guid ComponentGuid => new Guid("{78cd5f70-7e6f-45b2-a76a-c584d66190a9}");
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Network nodes", GH_ParamAccess.list);
            pManager.AddParameter(ParamTopo.Param_NN());
            pManager.AddCurveParameter("Curves", "C", "Guiding curve", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_CurveParam("Path", "P", "Polyline as the resulting path", GH_ParamAccess.item);
            pManager.Register_IntegerParam("Index", "I", "List of point indexes", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<Point3d> pts = new List<Point3d>();
            GH_Structure<GH_Integer> branches = new GH_Structure<GH_Integer>();
            Curve cv = null;

            _ = da.GetDataList(0, pts);
            _ = da.GetDataTree(1, out branches);
            _ = da.GetData(2, ref cv);

            cv = cv.DuplicateCurve();
            // Each branch of the neighbour tree becomes a fresh list of the neighbouring node
            // indices of the node with that branch index, so removals made during the walk change
            // only these copies and not the input.
            List<List<int>> nets = branches.Branches.Select(i => i.Select(j => j.Value).ToList()).ToList();

            Point3dList ptsA = new Point3dList(pts);
            int startpt = ptsA.ClosestIndex(cv.PointAtStart);
            int endpt = ptsA.ClosestIndex(cv.PointAtEnd);
            int last = startpt;
            // min holds the curve parameter of the last chosen node; starting at 0, the first step
            // favours neighbours whose closest-point parameter is above 0.
            double min = 0;
            List<int> final = new List<int>();
            int j = 0;
            do
            {
                // j caps the walk at 300 steps, so a walk that never reaches the end node still
                // terminates.
                j++;
                final.Add(last);
                int a = last;
                // Dist is 0 for neighbours whose curve parameter is not past the last one, so
                // forward candidates sort last. When every candidate scores 0, Last() still picks
                // one. A node with no neighbours ends the walk there.
                if (nets[a].Count == 0)
                {
                    final.RemoveAt(final.Count - 1);
                    break;
                }
                last = nets[a].OrderBy(item => Dist(pts[item], cv, min)).Last();
                // Dropping the chosen neighbour from the current node's list keeps a later return
                // to this node from taking the same connection again.
                _ = nets[a].Remove(last);
                _ = cv.ClosestPoint(pts[last], out min);
            }
            while (last != endpt && j < 300);
            // Adds the node the walk stopped on; after a dead-end break, last still equals that
            // node, which was just removed from final, so it appears exactly once.
            final.Add(last);

            final = Checkroute(final);
            da.SetDataList(1, final);

            Polyline s = new Polyline(final.Select(o => pts[o]));
            da.SetData(0, s.ToNurbsCurve());
        }
        private List<int> Checkroute(List<int> x)
        {
            int len = x.Count;
            bool[] chk = new bool[x.Count];
            for (int i = 0; i < len - 2; i++)
            {
                // occ is the position of the next repeat of x[i], counted from i+1. For
                // [0,1,2,1,3] at i=1 it is 1, so positions 2 and 3 are marked and [0,1,3] remains;
                // i then jumps past the repeat.
                int occ = x.Skip(i + 1).ToList().FindIndex(p => x[i].Equals(p));
                if (occ > -1)
                {
                    occ++;
                    int start = i + 1;
                    int end = start + occ;
                    for (int k = start; k < end; k++)
                    {
                        chk[k] = true;
                    }
                    i = end - 1;
                }
            }
            return x.Where((item, indexn) => !chk[indexn]).ToList();
        }
        private double Dist(Point3d p, Curve c, double last)
        {
            _ = c.ClosestPoint(p, out double param);
            // A point not further along the curve than last scores 0. Otherwise it scores the
            // inverse of its distance to the curve, so nearer nodes win, and a node lying exactly
            // on the curve scores positive infinity.
            return (param > last ? 1 : 0) / p.DistanceTo(c.PointAt(param));
        }
    }
}
