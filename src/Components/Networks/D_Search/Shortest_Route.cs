/*
 * Finds the least-cost route between two node indices of a connection network, and outputs the
 * visited nodes, the connections used and their summed weight. The connection tree is turned into
 * graphs once per solution and cached in Nets. Each iteration picks its graph, reads its start and
 * end nodes and optional weights, and hands them to GraphNet.ShortestPath.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Networks.D_Search
{
    public class Shortest_Route : Heteroptera_Component
    {
        /// <summary>
        /// Filled only on iteration 0 and reused by later iterations of the same solution.
        /// </summary>
        private List<GraphNet> Nets;
        public Shortest_Route() : base("", "Find the shortest route through a network between two nodes")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(ParamTopo.Param_EN());
            pManager.AddNumberParameter("Weights", "W", "An optional list of weights corresponding to connections", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddIntegerParameter("Node A", "A", "Index of the starting node", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Node B", "B", "Index of the Ending node", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntegerParam("Nodes", "N", "List of step nodes(Points)' indices traversed in the result route", GH_ParamAccess.list);
            pManager.Register_IntegerParam("Segments", "S", "List of step edges(Connections)' indices traversed in the result route", GH_ParamAccess.list);
            pManager.Register_DoubleParam("Cost", "C", "Aggregated weight of the shortest path");
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (DA.Iteration == 0)
            {
                DA.GetDataTree(0, out GH_Structure<GH_Integer> tree);
                Nets = tree.ToGraphs_CP();
            }
            // When there are fewer graphs than iterations, graph 0 is reused.
            GraphNet net = Nets.Count > DA.Iteration ? Nets[DA.Iteration] : Nets[0];

            int startnode = 0;
            int endnode = 0;
            _ = DA.GetData(2, ref startnode);
            _ = DA.GetData(3, ref endnode);

            List<double> weights = new List<double>();
            int count = net.Topology_Edge_Node.Count;
            // Missing or empty weights pass null to ShortestPath. Otherwise there must be exactly
            // one weight per connection, or the iteration stops with an error and sets no outputs.
            if (!DA.GetDataList(1, weights) || !weights.Any())
                weights = null;
            else if (weights.Count != count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The number of weights and edges must be equal !!");
                return;
            }

            List<GraphNet.HalfCon> autocad = net.ShortestPath(startnode, endnode, weights?.ToArray());

            // Each half-connection contributes its back node and the end node is appended, so a
            // route of two connections yields three nodes. An empty route yields only the end node
            // and a cost of 0.
            List<int> nodeS = autocad.Select(i => i.BackNode).ToList();
            nodeS.Add(endnode);

            DA.SetDataList(0, nodeS);
            DA.SetDataList(1, autocad.Select(i => i.Con));
            DA.SetData(2, autocad.Sum(i => i.Weight));
        }

        protected override Bitmap Icon => Resources.shortestpath;
        public override Guid ComponentGuid => new Guid("992702c7-9416-4663-8be4-beb8521810ba");
    }
}
