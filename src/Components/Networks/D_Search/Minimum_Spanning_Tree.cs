/*
 * Builds a minimum spanning tree over each list of input points and returns it as node-to-node
 * topology, edge-to-node topology and lines. The candidate edges come from the optional network
 * input when it has a branch for the current iteration; otherwise they come from a Delaunay net or
 * a nearest-neighbour net over the points. Two menu groups store the "delu" and "prim" flags on
 * the component, and SolveInstance reads them to pick the candidate builder and then Kruskal or
 * Prim.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Networks.D_Search
{
    public class Minimum_Spanning_Tree : Heteroptera_Component
    {
        public Minimum_Spanning_Tree() : base("MST",
            "Calculates Minimum Spanning, a network in which all nodes are connected without any cycle, " +
            "having the minimum possible total edge weight. An alternative is also provided to provide a pre-existing network containing " +
            "all possibilities of connectivity with the points. Otherwise, it will calculate the result with all possible connections between nodes given by Delaunay-Mesh.")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Base Points", "P", "Points to Create Network", GH_ParamAccess.list);
            pManager.AddParameter(ParamTopo.Param_NN());
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(ParamTopo.Param_NN());
            pManager.RegisterParam(ParamTopo.Param_EN());
            pManager.Register_LineParam("Lines", "L", "MST Network lines", GH_ParamAccess.list);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            // Checkmarks show the stored flags, with the same defaults SolveInstance uses
            // (Delaunay, Kruskal), so an untouched component shows what it computes.
            var ck_0 = GetValue("delu", true);
            var ck_1 = GetValue("prim", false);

            Menu_AppendSeparator(menu);

            Menu_AppendItem(menu, "Delaunay's Based", ec_base, true, ck_0)
                .ToolTipText = "Faster; best for planar or manifold network";

            Menu_AppendItem(menu, "R-Tree Based", ec_base, true, !ck_0)
                .ToolTipText = "Slower and best for n-d spatial network";

            Menu_AppendSeparator(menu);

            Menu_AppendItem(menu, "Kruskal's Algorithm", ec_method, true, !ck_1);
            Menu_AppendItem(menu, "Prim's Algorithm", ec_method, true, ck_1);
        }

        /// <summary>
        /// Shared by both method items: the clicked item's text decides, so "Prim's Algorithm" sets
        /// prim to true and "Kruskal's Algorithm" sets it to false. The undo record comes before
        /// the change so undo restores the old flag, and ExpireSolution recomputes with the new
        /// one.
        /// </summary>
        private void ec_method(object sender, EventArgs e)
        {
            RecordUndoEvent("Calculation Method");
            SetValue("prim", sender.ToString().StartsWith("P"));
            ExpireSolution(true);
        }

        private void ec_base(object sender, EventArgs e)
        {
            RecordUndoEvent("Calculation Method");
            // Only "Delaunay's Based" starts with "D", so the R-Tree item stores false.
            SetValue("delu", sender.ToString().StartsWith("D"));
            ExpireSolution(true);
        }

        //======================================================================

        private List<GraphNet> knet;
        /// <summary>
        /// Set only on iteration 0 and reused by every later iteration of the same solve, so all
        /// branches use the same supplied networks and the same algorithm.
        /// </summary>
        private bool isprim;

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (DA.Iteration == 0)
            {
                // The whole network tree is read once, and each branch becomes one GraphNet,
                // indexed by iteration number.
                DA.GetDataTree(1, out GH_Structure<GH_Integer> nn);
                knet = nn.ToTopologyCollection();

                isprim = GetValue("prim", false);
                Message = isprim ? "Prim" : "Kruskal";
            }

            // Unlike the algorithm flag, the candidate-builder flag is read again on every
            // iteration.
            var isdelnet = GetValue("delu", true);

            Message = isprim ? "Prim" : "Kruskal";

            var points = new List<Point3d>();

            DA.GetDataList(0, points);

            // A spanning tree needs at least two nodes, so this iteration sets no outputs.
            if (points.Count < 2) return;

            var path = DA.ParameterTargetPath(0);
         
            // Iteration i uses the i-th supplied network when there is one. Otherwise the
            // proximity builder links each point to at most min(8, n-1) neighbours, e.g. 3 points
            // give 2 and 20 points give 8.
            var net = DA.Iteration < knet.Count
                ? knet[DA.Iteration]
                : isdelnet 
                    ? GraphNet.FromDelaunay(points)
                    : GraphNet.FromProximity(points, Math.Min(8, points.Count - 1));

            var mst = isprim
                ? net.CreateMST_Prim(points)
                : net.CreateMST_Kruskal(points);

            // Every output uses the point input's branch path, so results line up with their
            // source points.
            DA.SetDataTree(0, mst.Topology.ToTree(path));

            DA.SetDataTree(1, mst.Topology_Edge_Node.ToCTree(path));
            DA.SetDataList(2, mst.GetLines(points));
        }

        protected override Bitmap Icon => Resources.MST;

        public override Guid ComponentGuid => new Guid("82007cc8-ba8a-4296-a884-2ccc131b2faf");
    }
}
