/*
 * Reads a tree of internodes from the one input and builds a graph from it with ToGraph. It then
 * writes three outputs from that single graph: the node topology as a tree, the edge-node topology
 * through ToCTree, and a list with each of the graph's internodes wrapped again.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;

using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;

namespace Heteroptera.Components.Networks.G_HyperTopology;

public class Flatten_Inter0Network : Heteroptera_Component
{
    public Flatten_Inter0Network() : base("FlatNet", "Breaks down inter-topology to flat topology") { }

    #region I/O

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(ParamTopo.Param_INN());
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.RegisterParam(ParamTopo.Param_NN());
        pManager.RegisterParam(ParamTopo.Param_EN());
        // The back-node output has list access, so every internode of the graph goes into one flat
        // list rather than a tree.
        pManager.RegisterParam(new Param_Internode(), "BackNodes", "N", "a list of hyper-nodes corresponding to each node", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // The whole input tree is read at once, so one solve covers every branch, and all three
        // outputs come from the same graph build.
        DA.GetDataTree(0, out GH_Structure<GH_Internode> intree);

        var graph = intree.ToGraph();

        DA.SetDataTree(0, graph.Topology.ToTree());
        DA.SetDataTree(1, graph.Topology_Edge_Node.ToCTree());
        DA.SetDataList(2, graph.InterNodes.Select(i => new GH_Internode(i)));
    }

    #endregion

    protected override System.Drawing.Bitmap Icon => Resources.flatt;
    public override Guid ComponentGuid => new Guid("10ca81e2-21ad-4776-91fe-872517e7d8d3");
}
