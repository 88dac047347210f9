/*
 * Converts network topology between node→node and edge→node forms and, when points or curves are
 * given, into lines. Topology trees are read once, on the first iteration, into a shared network
 * bank, with node→node preferred over edge→node. With neither, each iteration builds a network
 * from curve endpoints matched to points. When geometry is present, each iteration outputs one
 * network from the bank; otherwise every network's topology is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Topology;
using Heteroptera.Kernel.Params;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Networks.B_Rebuild{
    public class Reconstruct_Topology :Vectors.A_Vectors.Heteroptera_Component{
        /// <summary>
        /// Record whether the node→node and edge→node inputs held data on the first iteration.
        /// </summary>
        private bool hpt;
        private bool hct;
        /// <summary>
        /// Networks shared across iterations; set on iteration 0, and replaced on every iteration
        /// when no topology is given.
        /// </summary>
        private List<GraphNet> netBank;

        public Reconstruct_Topology()
            : base("ReConstNet", "Recreate Lines from topology or convert different types of network topology."){}

        protected override void RegisterInputParams(GH_InputParamManager pManager){
            pManager.AddParameter(ParamTopo.Param_NN());
            pManager.AddParameter(ParamTopo.Param_EN());
            pManager.AddPointParameter("Points (Optional)", "P", "Optional connection nodes", GH_ParamAccess.list);
            pManager.AddCurveParameter("Curves (Optional)", "C", "Optional network connections", GH_ParamAccess.list);
            for(var i = 0;i<4;i++)
                pManager[i].Optional=true;

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager){
            pManager.RegisterParam(ParamTopo.Param_NN());
            pManager.RegisterParam(ParamTopo.Param_EN());
            pManager.Register_PointParam("Points", "P", "Connection BackNodes", GH_ParamAccess.list);
            pManager.Register_LineParam("Lines", "L", "Network Lines", GH_ParamAccess.list);
        }

        /// <summary>
        /// Document tolerance, read once per solution and used to match curve ends to points.
        /// </summary>
        private double e;

        protected override void BeforeSolveInstance(){
            e=GH_Component.DocumentTolerance();
        }

        protected override void SolveInstance(IGH_DataAccess DA){
            
            // The topology inputs are whole trees, so parsing them once per solution is enough.
            if(DA.Iteration==0){
                DA.GetDataTree(0,out GH_Structure<GH_Integer> a);
                DA.GetDataTree(1,out GH_Structure<GH_Integer> b);

                this.hpt=!a.IsEmpty;
                this.hct=!b.IsEmpty;

                // Node→node input wins when both are present; the null case is handled below,
                // where a network is built from geometry.
                this.netBank=this.hpt? a.ToTopologyCollection():this.hct? b.ToGraphs_CP():null;
            }

            var pointSet = new List<Point3d>();
            var curveSet = new List<Curve>();


            var m= DA.GetDataList(2,pointSet);

            var c= DA.GetDataList(3,curveSet);

            if(!this.hpt && !this.hct){
                // Each curve becomes a connection between the point indices that GraphNet.Finder
                // returns for its start and end within tolerance e. pointSet is passed by ref, so
                // Finder can change the list. Without curves, an empty network is used.
                var g = c? new GraphNet(curveSet.Select(
                        i => new TC(-1, GraphNet.Finder(ref pointSet, i.PointAtStart, e),
                            GraphNet.Finder(ref pointSet, i.PointAtEnd, e))).ToList()):new GraphNet();
                this.netBank=new List<GraphNet>(){ g };
            }


            if(m||c){
                // With points or curves, each iteration takes the network at its own index, or
                // the last network when there are fewer networks than iterations.
                var out1 = this.netBank[Math.Min(DA.Iteration, this.netBank.Count-1)];
                DA.SetDataTree(0, out1.Topology.ToTree(out1.Path?.ToPath()));
                DA.SetDataTree(1, out1.Topology_Edge_Node.ToCTree(out1.Path?.ToPath()));
                DA.SetDataList(2, pointSet);
                // Lines are built from the chosen network's connections and the current point
                // list.
                DA.SetDataList(3, out1.GetLines(pointSet));
                return;
            }


            // Without geometry only topology is output, each network on its own path.
            foreach(var g in this.netBank){
                DA.SetDataTree(0,  g.Topology.ToTree(g.Path.ToPath()));
                DA.SetDataTree(1,  g.Topology_Edge_Node.ToCTree(g.Path.ToPath()));
            }
            
            
        }

     
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.RebuildNet;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("683305c6-fd18-4102-b142-f5c799d7069c");
    }
}
