/*
 * Turns a flat network into an inter-network by assigning each node a level from a partition list.
 * It then outputs the network's two internode trees. The whole topology collection is parsed once
 * on the first iteration and stored. Each later iteration picks its network by iteration number.
 */
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel.Types;
using Rhino.UI.Controls;
using Heteroptera.Properties;
using Grasshopper.Kernel.Data;

namespace Heteroptera.Components.Networks.G_HyperTopology
{
    public class Unflatten_Inter0Network : Heteroptera_Component
    {
        /// <summary>
        /// Filled only on iteration 0 and indexed by DA.Iteration afterwards, so the number of
        /// iterations must not exceed its count.
        /// </summary>
        List<GraphNet> nnn;
        public Unflatten_Inter0Network()
            : base("UnflattNet", $"Unflatten a network into an inter-network.\n" +
                  $"Creates inter-topology from flat topology by partitioning the nodes")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(ParamTopo.Param_NN());
            pManager.AddIntegerParameter("Partition", "N", "List of level indices corresponding to each node", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(ParamTopo.Param_INN());
            pManager.RegisterParam(ParamTopo.Param_IEN());
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GraphNet nn;
            if (DA.Iteration == 0)
            {
                GH_Structure<GH_Integer> tt;
                DA.GetDataTree(0, out tt);
                nnn=tt.ToTopologyCollection();
            }
            nn = nnn[DA.Iteration];
            // Networks without edges produce no output for that iteration.
            if (nn.Topology_Edge_Node.Count==0)
            {
                return;
            }

            List<int> N= new List<int>();
            DA.GetDataList(1, N);
            var a=new GH_Structure<GH_Internode>();
            var b = new GH_Structure<GH_Internode>();
            // SetupInternodes modifies the network and must run before GetPIT and GetCIT read from
            // it.
            nn.SetupInternodes(N);
            // The internode trees are merged into new structures before they are sent to the
            // outputs.
            a.MergeStructure(nn.GetPIT());
            b.MergeStructure(nn.GetCIT());
            DA.SetDataTree(0, a);
            DA.SetDataTree(1, b);

        }
        protected override System.Drawing.Bitmap Icon => Resources.unflatt;
        public override Guid ComponentGuid => new("{9f1b9b49-8332-400e-bad8-23354d907e2c}");

    }
}
