/*
 * Converts between a GraphNet and Grasshopper trees of GH_Internode. GetPIT writes one branch per
 * node, on that node's path, listing the nodes it connects to. ToGraph reads such a tree back into
 * InterNodes and edges. GetCIT lists each inter-network connection as a two-item branch. A tree
 * made by GetPIT is shaped for ToGraph, which rebuilds nodes from the paths and edges from the
 * branch contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Heteroptera.Kernel.Topology;

namespace Heteroptera.Kernel.Params
{
    public static class TopologyBridgeExtensions
    {
        public static GH_Structure<GH_Internode> GetPIT(this GraphNet n)
        {
            GH_Structure<GH_Internode> o = new GH_Structure<GH_Internode>();
            // A null net or topology gives an empty tree instead of an exception.
            if (n == null || n.Topology == null)
                return o;

            List<InterNode> IN = n.InterNodes;
            // Topology[i] holds indices into InterNodes, and InterNodes needs at least as many
            // entries as Topology has rows, because it is indexed by the same i.
            for (int i = 0; i < n.Topology.Length; i++)
            {
                GH_Path pi = n.InterNodes[i].ToPath();
                List<int> CE = n.Topology[i];
                try { 
                GH_Internode[] GI = CE.Select(k => IN[k].Goo()).ToArray();
                o.AppendRange(GI, pi);
                }
                catch(Exception err)
                {
                    // Rethrows with the InterNode count, the failing row i and that row's index
                    // list (via Report), so an out-of-range neighbour index can be traced.
                    throw new Exception(err.Message + "\n\n" + 
                        $"{n.InterNodes.Count}\n{i}\n" + 
                        CE.Report());
                }
            }
            return o;
        }
        public static InterNode ToInterNode(this GH_Path p, int global)
        {
            // The last path index is the node and the one before it is the network: for example,
            // {0;3;7} gives network 3, node 7.
            int net_id = p.CullElement().Indices.Last();
            int node_id = p.Indices.Last();
            InterNode node = new InterNode(net_id, node_id) { GlobalID = global};
            return node;
        }
        public static GraphNet ToGraph(this GH_Structure<GH_Internode> PIT)
        {
            // Each path's position in Paths becomes its GlobalID. Branch items are then mapped
            // back to those positions by IndexOf, which relies on InterNode equality.
            List<InterNode> IN = PIT.Paths.Select((i,n) => i.ToInterNode(n)).ToList();
            List<TC> o = PIT.Branches
                .Select(i => i.Select(u => IN.IndexOf(u.Value)).ToArray())
                .ToArray()
                .ToGraph()
                .Topology_Edge_Node;
                
            GraphNet net = new GraphNet(IN, o);
            return net;
        }

        public static GH_Structure<GH_Internode> GetCIT(this GraphNet net)
        {
            GH_Structure<GH_Internode> o = new GH_Structure<GH_Internode>();
            var inter = net?.GetInterCons();
            if (inter == null || inter.Count == 0)
                return o;


            int i = 0;
            // Every connection branch shares the net's path prefix, and a running counter is
            // appended: the third connection goes to the net path plus index 2.
            GH_Path p = new GH_Path(net.Path);
            foreach(var c in inter)
            {
                o.AppendRange(new GH_Internode[2] { c.Item1.Goo(), c.Item2.Goo() }, p.AppendElement(i++));
            }
            return o;
        }
    }
}
