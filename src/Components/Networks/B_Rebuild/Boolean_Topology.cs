/*
 * Combines two network topologies connection by connection with a set operation. Both integer
 * trees become lists of GraphNet. They are read as pairs when every branch of A holds two items,
 * and as adjacency otherwise. The Mode input then picks union, subtraction or intersection over
 * each network's edge→node connection list. Networks are paired by list index, and each result is
 * rebuilt into a GraphNet that takes A's path and is written to the node→node and edge→node
 * outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Heteroptera.Components.Networks;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

// ReSharper disable PossiblyMistakenUseOfParamsMethod

namespace Heteroptera.Components.Networks.B_Rebuild{
    public class Boolean_Topology :Heteroptera.Components.Vectors.A_Vectors.Heteroptera_Component{
        /// <summary>
        /// Initializes a new instance of the BooleanTopology class.
        /// </summary>
        public Boolean_Topology()
            : base("TopoBoolean", "Perform Union, Subtraction, or Intersection on a pair of networks"){

        }

        private List<GraphNet> AA;

        private List<GraphNet> BB;

        /// <summary>
        /// Set operation chosen from the mode; LINQ set operators keep one of each group of equal
        /// TC, so results hold distinct connections.
        /// </summary>
        private Func<List<TC>, List<TC>, List<TC>> f;

        /// <summary>
        /// Starts at 1 (Subtract), the same as the input's default, and keeps the last value read.
        /// </summary>
        private int mod = 1;
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager){
            pManager.AddIntegerParameter("Topo A", "A",
                "Topology A (it can be either Node→Node  or Edge→Node topology)", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Topo B", "B",
                "Topology B (it can be either Node→Node or Edge→Node topology)", GH_ParamAccess.tree);

            pManager.AddIntegerParameter("Mode", "M", "Boolean Mode:\n 0:Union\n 1:Subtract\n 2:Intersect",
                GH_ParamAccess.item, 1);
            // The named values let the mode be picked by name, and their numbers must match the
            // switches in SolveInstance.
            var i = pManager[2] as Param_Integer;
            i.AddNamedValue("Union", 0);
            i.AddNamedValue("Subtract", 1);
            i.AddNamedValue("Intersect", 2);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager){
            pManager.RegisterParam(ParamTopo.Param_NN());
            pManager.RegisterParam(ParamTopo.Param_EN());
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA){
            DA.GetDataTree(0,out GH_Structure<GH_Integer> ai);
            DA.GetDataTree(1,out GH_Structure<GH_Integer> bi);

            // When every branch holds exactly two integers, the input is read as edge→node (one
            // connection per branch); otherwise branches are read as node→node adjacency. Only A
            // is tested, and B is read the same way.
            if(ai.Branches.All(i=>i.Count==2)){
                AA=ai.ToGraphs_CP();
                BB=bi.ToGraphs_CP();
            } else{
                AA=ai.ToTopologyCollection();
                BB=bi.ToTopologyCollection();
            }
            
            DA.GetData(2, ref mod);
            // Folds larger modes back into range, e.g. 4 becomes 1 (Subtract) and 5 becomes 2
            // (Intersect).
            mod %= 3;
            Message = mod switch{
                1 => "Subtract",
                2 => "Intersect",
                _ => "Union"
            };


            // Example with A {(0,1),(1,2)} and B {(1,2),(2,3)}, as TC compares them: union gives
            // three connections, subtract gives (0,1) and intersect gives (1,2).
            f = mod switch{
                0 => (A,B)=>A.Union(B).ToList(),
                1 => (A,B)=>A.Except(B).ToList(),
                _ => (A,B)=>A.Intersect(B).ToList()
            };


            // Networks are matched by position, so the i-th network of A is combined with the i-th
            // of B.
            for(var i = 0;i<AA.Count;i++){
                var topo=f(AA[i].Topology_Edge_Node,BB[i].Topology_Edge_Node);
                var net = new GraphNet(topo);
                net.Path = AA[i].Path;
                DA.SetDataTree(0, net.Topology.ToTree(net.Path.ToPath()));
                DA.SetDataTree(1, net.Topology_Edge_Node.ToCTree(net.Path.ToPath()));
            }
            
        }

     

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.BooleanNet;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3d787d85-0c7b-4eea-8179-03890934f951");
    }
}
