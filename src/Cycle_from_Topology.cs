/*
 * Reads a topology tree, turns it into a list of GraphNet networks, and for each network finds its
 * cycles of at most a given number of edges. Results for network i, counted in input order, go to
 * branch i of every output: the network wrapped as CycleGoo, the node lists of its cycles and the
 * ids of its naked connections.
 */
using

Grasshopper;

using

Grasshopper.Kernel;

using

Grasshopper.Kernel.Data;

using

Grasshopper.Kernel.Types;

using

System;

using

System.Collections.Generic;

using

System.Drawing;

using

System.Linq;

using

Heteroptera.Components.Networks.E;

using

Heteroptera.Components.Vectors.A_Vectors;

using

Heteroptera.Kernel;

using

Heteroptera.Kernel.Params;

using

Heteroptera.Kernel.Topology;

using

Heteroptera.Properties;



namespace

Heteroptera.Components.Networks.E_DualTopology

{

    public class Cycle_from_Topology : Heteroptera_Component

    {

        public Cycle_from_Topology()

          : base("Cell By Topo", "Computes Topologic-Cells of a network")

        {

        }

        protected override Bitmap Icon => Resources.CelloTopo;



        public override Guid ComponentGuid => new Guid("{d288a60e-dc0e-4e07-a36b-bf32a97b9336}");



        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)

        {

            pManager.AddParameter(

                ParamTopo.Param_NN());

            // Optional with a default of 3, so the component runs without a value here.
            pManager.AddIntegerParameter("Number", "N", "The maximum allowed number of edges for polygons which must be greater than three", GH_ParamAccess.item, 3);

            pManager[1].Optional = true;

        }



        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)

        {

            pManager.RegisterParam(

                new Param_DualNet());

            pManager.AddParameter(

                ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Node));

            pManager.AddIntegerParameter("Naked Connections", "NC", "The index list of naked connections", GH_ParamAccess.list);

        }



        #region core



        protected override void BeforeSolveInstance()

        {

        }



        protected override void SolveInstance(IGH_DataAccess DA)

        {

            GH_Structure<GH_Integer> BaseTopology;

            DA.GetDataTree(0, out BaseTopology);



            List<GraphNet> tnets = BaseTopology.ToTopologyCollection();



            int i = 0;

            foreach (var tnet in tnets)

            {

                int maxEdges = 0;

                // The limit is read again on every pass, from the same single item, so every
                // network uses the same limit.
                DA.GetData(1, ref maxEdges);



                var path = tnet.Path;

                // The cycles found under this limit are written out as their node lists.
                var cycles = tnet.CycleTopolic(maxEdges);



                int j = 0;

                // j steps through outputs 0, 1 and 2, while i selects the branch, so results from
                // different networks never share a branch.
                DA.SetData(j++, new CycleGoo(tnet), i);

                DA.SetDataTree(j++, cycles.ToTree(i => i.Nodes, new Grasshopper.Kernel.Data.GH_Path(i)));

                DA.SetDataList(j++, tnet.NakedTcons.Select(i => i.Id), i);



                i++;

            }

        }



        #endregion

    }

}
