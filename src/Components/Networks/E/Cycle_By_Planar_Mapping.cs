/*
 * Finds the enclosed regions of each input network and splits off its outer boundary. For each
 * network it takes the matching point branch and a plane, which is either supplied or fitted to
 * that network's points. It then collects the network's cycles in that plane with the chosen
 * sorting method. The cycle with the largest Quantity is treated as the boundary, and every other
 * cycle becomes a cell polyline. The Boundary toggle decides whether the boundary cycle is
 * reversed in the outputs and kept, or disposed with the later cycle IDs shifted down.
 */
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Topology;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Heteroptera.Kernel.Params;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Properties;
using Grasshopper.Kernel.Types;

namespace Heteroptera.Components.Networks.E
{
    public class Cycle_By_Planar_Mapping : Heteroptera_Component
    { 
        /// <summary>
        /// Message labels, indexed by the clamped Method value so 0 to 3 map one to one.
        /// </summary>
        string[] typetags = new string[] { "Planar", "Spherical", "Terrain", "Dynamic Terrain"};
        GraphNet[] nets=new GraphNet[0];
        public Cycle_By_Planar_Mapping()
            : base("NetRegion", "Create Regions and Dual-Topology from network topology")
        {
        }
        protected override System.Drawing.Bitmap Icon => Resources.CelloV;

        public override Guid ComponentGuid => new("{d3b52f74-953e-49d1-8981-7f859fe13b15}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(ParamTopo.Param_NN());
            pManager.AddPointParameter("Points", "P", "Topology nodes", GH_ParamAccess.tree);
            pManager.AddPlaneParameter("Base", "B", "Optional coordinate system or center used to find the regions. " +
                "Omit this parameter to use the auto-fit plane or central point", GH_ParamAccess.item);
            // When Base is left empty, GetData reports false and each network fits its own plane
            // instead.
            pManager[2].Optional = true;
            // The Method value is later cast straight to GraphNet.AngelSortType, so its numbering
            // must follow that enum.
            pManager.AddIntegerParameter("Method", "M", "Calculation method:\n 0:  Planar " +
                "\n 1:  Spherical " +
                "2:  Terrain " +
                "3:  Dynamic Terrain", GH_ParamAccess.item, 0);
            (pManager[3] as Param_Integer).Fill( HeteropteraExtensions.GetNames<GraphNet.AngelSortType>());
            pManager.AddBooleanParameter("Boundary", "K", "Keeping the boundary in networks' cells", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_CurveParam("Cells", "", "Cell Polyline", GH_ParamAccess.list);
            pManager.RegisterParam(new Param_DualNet());
            pManager.AddParameter(ParamTopo.Param_Topology(ParamTopo.state.Cell,ParamTopo.state.Node));
            pManager.Register_IntegerParam("Boundary-Node", "B→N", "The Boundary by nodes", GH_ParamAccess.list);
            pManager.Register_IntegerParam("Boundary-Edge", "B→E", "The Boundary by edges", GH_ParamAccess.list);
            pManager.Register_CurveParam("Boundary", "Bound", "Boundary polyline", GH_ParamAccess.item);
            pManager.Register_LineParam("Single Lines", "Singles", "List of single lines. A single line cannot enclose adjoining cells.", GH_ParamAccess.list);
        }

        /// <summary>
        /// Whole trees are read at once and looped over, and each network's results are written to
        /// output index j rather than through separate solver iterations.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int pType=0;
            DA.GetData("Method", ref pType);

            Plane pl = new();
            GH_Structure<GH_Point> tree;
            DA.GetDataTree(1, out tree);
            // Row j of this matrix is paired with the j-th topology, so points and networks must
            // come in the same branch order.
            var pts = tree.ToMatrix();
            bool p = !DA.GetData(2, ref pl);
            // Out-of-range methods fall back to Planar, e.g. 5 or -1 becomes 0.
            if (pType > 3 || pType < 0) pType = 0;
            Message = typetags[pType];
            GH_Structure<GH_Integer> tree2;
            DA.GetDataTree(0, out tree2);
            var nn = tree2.ToTopologyCollection();
            GraphNet.AngelSortType agle = (GraphNet.AngelSortType)pType;
            bool bb = false;
            DA.GetData(4, ref bb);

            int j = 0;
            foreach (var item in nn)
            {
                var nodes = pts[j].ToList();
                if (p) 
                {
                    // The fitted plane's origin is replaced by the point centroid, e.g. nodes
                    // (0,0,0), (2,0,0), (0,2,0) give origin (2/3, 2/3, 0).
                    Plane.FitPlaneToPoints(nodes, out pl);
                    pl.Origin = new(nodes.Average(i=>i.X),
                        nodes.Average(i=>i.Y),
                        nodes.Average(i => i.Z));
                }
                var cycles = item.CoordinatedCycle(pl, nodes, agle);
                // The cycle with the largest Quantity is taken as the outer boundary.
                int b = cycles.MaxIndex(i => i.Quantity);
                var borderNodes = cycles[b];
                var borderIds = borderNodes.Nodes;
                var borderCons = borderNodes.TCons;
                // The boundary polyline is built before either branch, so it exists whether the
                // cycle is kept or disposed.
                var borderPoly = borderNodes.ToPolyline(nodes);
                if (bb)
                {
                    cycles = cycles.ToList();
                    // This reverses the boundary's outputs only, so its node and edge outputs run
                    // in the opposite order while the network's cycle keeps its half-edges.
                    Array.Reverse(borderIds);
                    Array.Reverse(borderCons);
                    borderPoly.Reverse();
                }
                else
                {
                    // The boundary leaves the network's cells: its half-edges border no cell and
                    // the cells after it move down a number.
                    borderNodes.Dispose();
                    for (int i = b + 1; i < cycles.Count; i++) cycles[i].ID--;
                }
                // Removal happens in both branches, so Cells and the cell topology never include
                // the boundary cycle.
                cycles.RemoveAt(b);
                var polys = cycles.Select(i => i.ToPolyline(nodes)).ToList();

                int jj = 0;
                // Reusing the network's own path keeps the cell-to-node branches aligned with the
                // input topology branches.
                var bathc= new GH_Path(item.Path);
                DA.SetDataList(jj++, polys, j);
                DA.SetData(jj++, new CycleGoo(item), j);
                DA.SetDataTree(jj++, cycles.ToTree(i => i.Nodes, bathc));
                DA.SetDataList(jj++, borderIds, j);
                DA.SetDataList(jj++, borderCons, j);
                DA.SetData(jj++, borderPoly, j);
                // Naked half-edges are drawn as lines using the same node points.
                DA.SetDataList(jj++, item.NakedTcons.Select(i => i.ToLine(nodes)), j);
                j++;
                
            }
        }
        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
        }
        protected override void AfterSolveInstance()
        {
            base.AfterSolveInstance();
        }


    }
}
