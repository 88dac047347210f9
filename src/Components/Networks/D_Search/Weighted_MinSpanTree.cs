/*
 * Builds a minimum spanning tree of a weighted connection network with either Kruskal's or Prim's
 * algorithm, chosen from the component's context menu. The choice is stored as the persistent
 * value "prim". On the first iteration of a solution the graphs and that choice are cached. Each
 * iteration then applies its weights to its graph and outputs the tree's node topology and
 * connections under the graph's own path.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using Heteroptera.Kernel;

namespace Heteroptera.Components.Networks.D_Search
{
    public class Weighted_MinSpanTree : Heteroptera_Component
    {
        private bool isprim;
        private List<GraphNet> bank;

        public Weighted_MinSpanTree() : base("MST", "Creates a minimum spanning tree from an existing network with connection weights.")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(ParamTopo.Param_EN());
            pManager.AddNumberParameter("Weight", "W", "Weights or Lengths of the connections.", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(ParamTopo.Param_NN());
            pManager.RegisterParam(ParamTopo.Param_EN());
        }
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        { 
            base.AppendAdditionalComponentMenuItems(menu);
            bool prims = GetValue("prim", false);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            // Both items share ec_method, and their checked state mirrors the stored choice, with
            // Kruskal as the default.
            _ = GH_DocumentObject.Menu_AppendItem(menu, "Kruskal's Algorithm", ec_method, true, !prims);
            _ = GH_DocumentObject.Menu_AppendItem(menu, "Prim's Algorithm", ec_method, true, prims);
        }
        private void ec_method(object sender, EventArgs e)
        {
            RecordUndoEvent("Calculation Method");
            // A menu item's ToString returns its text, so only the "Prim's Algorithm" item sets
            // the value to true. The undo record is taken before the change, and expiring the
            // solution recomputes with the new method.
            SetValue("prim", sender.ToString().StartsWith("P"));
            ExpireSolution(true);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if(DA.Iteration == 0)
            {
                DA.GetDataTree(0, out GH_Structure<GH_Integer> tree);
                bank = tree.ToGraphs_CP();
                isprim = GetValue("prim", false);
                Message = isprim ? "Prim" : "Kruskal";
            }

            List<double> weights = new List<double>();
            DA.GetDataList(1, weights);

            // bank is indexed by iteration directly, so each iteration uses its own graph; the
            // weights are set on it before the tree is built.
            GraphNet net = bank[DA.Iteration];
            net.SetLengths(weights);

            GH_Path path = net.Path.ToPath();
            GraphNet mst = isprim ? net.CreateMST_Prim() : net.CreateMST_Kruskal();
            DA.SetDataTree(0, mst.Topology.ToTree(path));
            DA.SetDataTree(1, mst.Topology_Edge_Node.ToCTree(path));
        }
        protected override Bitmap Icon => Resources.MSTW;
        public override Guid ComponentGuid => new Guid("{DD149812-EF6B-44F3-8E10-0A786AB23498}");
    }
}
