/*
 * Computes space-syntax groupings of a network from one source node up to a given depth, and
 * outputs them as a node-index tree and a connection-index tree. The graph is passed to
 * GraphNet.GetSpaceSyntax. Both outputs are built from the same nested HChain result, so their
 * branches line up.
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
    public class Space_Syntax : Heteroptera_Component
    {
        public Space_Syntax() : base("SpaceSyntax", "Generate Space-Syntax out of a network")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(ParamTopo.Param_NN());
            pManager.AddIntegerParameter("Source", "I", "The index of the source node", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Depth", "D", "Depth number in a topological space of the network", GH_ParamAccess.item, 3);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Node SpaceSyntax", "NS", "Space Syntax by nodes indices", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Connection SpaceSyntax", "CS", "Space Syntax by connection indices", GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DA.GetDataTree(0, out GH_Structure<GH_Integer> tree);
            // Only the first graph of the collection is used, whatever the iteration.
            GraphNet net = tree.ToTopologyCollection()[0];

            // These locals remain only if an input yields nothing; Depth normally arrives with its
            // registered default of 3.
            int depth = 1;
            int startnode = 0;
            _ = DA.GetData(1, ref startnode);
            _ = DA.GetData(2, ref depth);

            List<List<HChain>> syntaxed = net.GetSpaceSyntax(startnode, depth);
            IEnumerable<IEnumerable<List<int>>> cons = syntaxed.Select(a => a.Select(b => b.Cons));

            // Both trees are rooted at the iteration index, so results from different iterations
            // stay in separate branches.
            GH_Structure<GH_Integer> SynthNodes = syntaxed.Select(a => a.Select(b => b.Nodes.ToList())).ToTree(new GH_Path(DA.Iteration));
            GH_Structure<GH_Integer> synthCons = cons.ToTree(new GH_Path(DA.Iteration));
            DA.SetDataTree(0, SynthNodes);
            DA.SetDataTree(1, synthCons);
        }
        protected override Bitmap Icon => Resources.n_spacesyntax;

        public override Guid ComponentGuid => new Guid("d4077291-8c30-4313-8bb3-45a86138c521");
    }
}
