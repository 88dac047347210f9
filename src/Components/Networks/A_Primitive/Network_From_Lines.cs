/*
 * Turns a list of crossing lines into a network. NetLines.Create builds the nodes and connections
 * within a tolerance, and the component outputs node-node and edge-node topology, the node points
 * and the resulting lines.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Heteroptera.Components.Networks.A_Primitive
{
    public class Network_From_Lines : Heteroptera_Component
    {
        public Network_From_Lines() : base("L-Net", "Creates a network from a set of crossing lines.") { }

        protected override System.Drawing.Bitmap Icon => Resources.TopoFromLines;

        public override Guid ComponentGuid => new Guid("{80cb43bb-53ac-4e4c-bfb1-34e1e899748e}");
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Initial lines to get network from", GH_ParamAccess.list);
            pManager.AddNumberParameter("Tolerance", "T", "Optional Tolerance", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(ParamTopo.Param_NN());

            pManager.RegisterParam(ParamTopo.Param_EN());

            pManager.Register_PointParam("Points", "P", "Network nodes", GH_ParamAccess.list);

            pManager.Register_LineParam("Lines", "L", "Geometrical connection lines belong to each initial line", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            //入力変数を格納するリスト
            List<Line> lines = new List<Line>();

            //変数を取得
            da.GetDataList(0, lines);
            // An empty input leaves every output unset instead of building an empty network.
            if (lines.Count == 0) { return; }

            double tol = 0;
            // A missing tolerance or an explicit zero falls back to the document tolerance; any
            // other value, including a negative one, is passed on unchanged.
            if (!da.GetData(1, ref tol) || tol == 0)
                tol = DocumentTolerance();

            NetLines output = NetLines.Create(lines, tol);
            // Tags the network with the path indices of the branch the lines came from.
            output.Path = da.ParameterTargetPath(0).Indices;

            //出力
            da.SetDataTree(0, output.Topology.ToTree());
            // Each edge-node record is turned into an index array through the given selector.
            da.SetDataTree(1, output.Topology_Edge_Node.ToTree(i => i.ToArray(), null));
            da.SetDataList(2, output.Points);
            // Lines are rebuilt from the network's own node points.
            da.SetDataList(3, output.GetLines(output.Points));


        }
    }
}
