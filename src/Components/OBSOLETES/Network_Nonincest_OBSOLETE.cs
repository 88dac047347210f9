/*
 * Connects points that lie in different branches of a point tree with lines whose lengths fall
 * inside a given interval. Each point becomes an InterNode keyed by branch and item index. Every
 * cross-branch pair within the distance interval becomes a candidate, and the candidates are
 * sorted from shortest to longest. They are then kept greedily while both endpoint nodes stay
 * under the junction limit n. The kept lines are output directly. The nodes and kept connections
 * build a GraphNet, which fills the two topology outputs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Grasshopper.Kernel.Data;
using Heteroptera.Properties;

namespace Heteroptera.Components.OBSOLETES
{
    public class Network_Nonincest_OBSOLETE : Heteroptera_Component
    {
        public Network_Nonincest_OBSOLETE() : base("N-Net", "This Component is obsolete. Please use [Inter-Proxy Network] component instead")
        {
        }
        protected override System.Drawing.Bitmap Icon => Resources.proxy;
        public override Guid ComponentGuid => new Guid("{e116599e-fe54-48ec-a6a3-5f5989a68ae1}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Point-Tree to create a Inter-Network from",GH_ParamAccess.tree);
            pManager.AddIntervalParameter("Distance", "d", "Searching Distance to join", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Number", "n", "The maximum number of junction from each node", GH_ParamAccess.item,1);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(ParamTopo.Param_INN());
            pManager.RegisterParam(ParamTopo.Param_IEN());
            pManager.Register_LineParam("Lines", "L", "Network lines", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var ptr = new GH_Structure<Grasshopper.Kernel.Types.GH_Point>();
            var dom = new Rhino.Geometry.Interval();
            var n = 0;
            da.GetDataTree(0, out ptr);
            da.GetData(1, ref dom);
            da.GetData(2, ref n);
            #region Structure making
            // inns holds every node in creation order, and GlobalID equals its index there. iens
            // groups the same node objects by branch, so iens[i][k] matches point k of branch i.
            var inns = new List<InterNode>();
            var iens = ptr.Branches.Select(i => new List<InterNode>()).ToList();        //make a list containing a list of nodes for each branch
            var emem=ptr.Branches.Select(i=>i.Count).ToArray();                         //sub list axis count (max count of each member of first axis)

            for (int i = 0; i < emem.Length; i++)                                               //Generate and put the nodes in the right list 
                for (int j = 0; j < emem[i]; j++)
                {
                    var n_v = new InterNode(i, j)
                    {
                       GlobalID = inns.Count 
                    };
                    inns.Add(n_v);
                    iens[i].Add(n_v);
                }
            #endregion
            #region Edge Finding
            var s = ptr.Branches.Count;
            var tmp_b = new List<Conset>();

            // Only pairs from different branches are tested (j starts after i), so points in the
            // same branch are never joined and each pair is tested once.
            for (int i = 0; i < s-1; i++)
            {
                for (int j = i+1; j < s; j++)
                {
                   for (int k = 0; k <ptr.Branches[i].Count; k++)
                    {
                        for (int d = 0; d < ptr.Branches[j].Count; d++)
                        {
                            var ln = new Rhino.Geometry.Line(ptr.Branches[i][k].Value, ptr.Branches[j][d].Value);
                            // The length must lie inside the Distance interval; for example, with
                            // 2 to 5, a 1.5-unit pair is skipped and a 3-unit pair becomes a
                            // candidate.
                            if (dom.IncludesParameter(ln.Length))
                            {
                                tmp_b.Add(new Conset(ln,iens[i][k],iens[j][d]));

                            }
                        }
                    }

                }
            }
            // Sorting by length first makes the greedy pass below favour the shortest connections.
            tmp_b.Sort((Conset a, Conset b) => a.Length.CompareTo(b.Length));
             // Greedy capacity filter. A candidate is dropped if either endpoint's Cap has reached
             // n. Otherwise it is kept and both endpoints' Cap are raised. The check runs per
             // candidate in list order, so a node that fills up on short edges rejects all longer
             // ones touching it.
             tmp_b.RemoveAll(i=> 
             {
                 HyperCon topo = i.Topology;
                 if (topo.A.Cap >= n || topo.B.Cap >= n)
                 {
                     return true;
                 }
                 else
                 {
                     topo.A.Cap++;
                     topo.B.Cap++;
                     return false;
                 }
             }
             );
            // Output 2 carries the lines of the kept candidates in length order.
            da.SetDataList(2, tmp_b.Select(i=> i.CLine));
            var gr = new GraphNet(inns, tmp_b.Select(i=>i.Topology));
             da.SetDataTree(0, gr.GetPIT());
             da.SetDataTree(1, gr.GetCIT());

            #endregion
        }

        /// <summary>
        /// Pairs a candidate line with the node pair it joins. Length reads from the line and is
        /// used for sorting. CompareTo defers to the HyperCon comparison and returns 1 for any
        /// non-Conset object.
        /// </summary>
        private struct Conset:IComparable
        {
          public  Rhino.Geometry.Line CLine;
           public  readonly HyperCon Topology;
            public double Length { get => CLine.Length; }
            public  Conset(Rhino.Geometry.Line line,InterNode a, InterNode b)
            {
                CLine = line;
                Topology = new HyperCon(a,b);
            }
            public int CompareTo(object obj)
            {
                if(obj is Conset cs )
                return this.Topology.CompareTo(cs.Topology);
                else return 1;
            }
        }
    }
}
