/*
 * Connects points that belong to different branches of a point tree when their distance falls
 * within a given interval, producing an inter-network. Each point gets one running index across
 * all branches. Every cross-branch pair in range becomes a weighted connection in a GraphNet. The
 * net is then trimmed with the per-node limit n before its topology trees and lines are output.
 * Points in the same branch are never connected to each other.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Heteroptera.Components.Networks.A_Primitive
{
    public class Proximity_Inter0Network : Heteroptera_Component
    {
        public Proximity_Inter0Network() : base("H-Net", "Create an Inter-Network between adjacent points from multiple sets") { }

        protected override System.Drawing.Bitmap Icon => Resources.InterNEt;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Point tree from which to create an inter-network", GH_ParamAccess.tree);
            pManager.AddIntervalParameter("Distance", "d", "The searching distance to find connection", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Number", "n", "The maximum number of the junction from each node", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(ParamTopo.Param_INN());
            pManager.RegisterParam(ParamTopo.Param_IEN());
            pManager.Register_LineParam("Lines", "L", "Network lines", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            GH_Structure<GH_Point> ph = new GH_Structure<GH_Point>();
            Interval di = Interval.Unset;
            int n = 0;

            _ = da.GetDataTree(0, out ph);
            _ = da.GetData(1, ref di);
            _ = da.GetData(2, ref n);

            int counter = 0;

            // The net is sized by the point count of each branch and starts with no connections.
            GraphNet net = new GraphNet(ph.Branches.Select(i => i.Count).ToList(), new List<TC>());

            // Points are paired with a running id across branches, so branches of 3 and 2 points
            // get ids 0-2 and 3-4. This id is the node index used in every connection.
            List<List<aa<Point3d, int>>> pts = ph.Branches.Select(b => b.Select(gp =>
            {
                Point3d p = gp.Value;
                int c = counter++;
                return new aa<Point3d, int>(p, c);
            }).ToList()).ToList();

            // The counter is reset so connections are numbered from zero.
            counter = 0;

            double max = di.Max;

            // Only branch pairs with i < j are visited, so each pair of branches, and each point
            // pair across them, is tested once.
            for (int i = 0; i < pts.Count - 1; i++)
            {
                List<aa<Point3d, int>> p1 = pts[i];
                for (int j = i + 1; j < pts.Count; j++)
                {
                    List<aa<Point3d, int>> p2 = pts[j];
                    foreach (var p in p1)
                    {
                        foreach (var q in p2)
                        {
                            aa<Point3d, int> pp = p;
                            aa<Point3d, int> qq = q;
                            Line l = new Line(pp.point, qq.point);
                            double lY = l.Length;

                            // Distances outside the interval, whether too short or too long, add
                            // no connection.
                            if (di.IncludesParameter(lY))
                            {
                                // The weight scales the length to the interval maximum. For
                                // example, length 2.5 with maximum 10 gives 250000000, and lengths
                                // in range stay at or below 1000000000, inside the uint range.
                                net.Add(new TC(counter++, pp.id, qq.id) { Weight = (uint)(lY / max * 1000000000) });
                            }
                        }
                    }
                }
            }

            // Trimming runs only after all candidate connections are added, using n from the
            // Number input (default 1).
            net.Trim(n);

            // Points are regrouped by branch so lines can be drawn from the per-branch node
            // positions.
            var finalpts = pts.Select(b => b.Select(i => i.point).ToList()).ToList();
            da.SetDataTree(0, net.GetPIT());
            da.SetDataTree(1, net.GetCIT());
            da.SetDataList(2, net.GetLines(finalpts));


        }

        public override Guid ComponentGuid => new Guid("595932bc-be73-4d97-8548-725d68e26dbf");
    }
}
