/*
 * Places points and frame vectors along curves to draw the links of an inter-topology. Inter-node
 * branches are grouped by their path without its last element, and each group is matched to one
 * curve in order. Each group's count sets how many evenly spaced points that curve receives. Each
 * inter-connection then finds its start and end point and vector by level, used as curve index,
 * and node index. End vectors are negated and, when Reverse is false, flipped back.
 */
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Params;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Heteroptera.Properties;
using Grasshopper.Kernel.Data;
using System.Collections;

namespace Heteroptera.Components.Networks.G_HyperTopology
{
    public class Modify_Inter0Network : Heteroptera_Component
    {
        public Modify_Inter0Network()
            : base("InterTopDraw", "Modify and visualize a network's Inter-Topology")
        {
        }
        protected override System.Drawing.Bitmap Icon => Resources.intertopodraw;
        public override Guid ComponentGuid => new("{a1af6491-b14c-4305-8ac3-79756827bbfc}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Base curves", GH_ParamAccess.list);
            pManager.AddParameter(ParamTopo.Param_INN());
            pManager.AddBooleanParameter("Reverse", "R", "Reversing ending vectors",GH_ParamAccess.item,true);

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("P", "", "", GH_ParamAccess.tree);
            pManager.AddPointParameter("S", "", "", GH_ParamAccess.list);
            pManager.AddVectorParameter("Ts", "", "", GH_ParamAccess.list);
            pManager.AddPointParameter("E", "", "", GH_ParamAccess.list);
            pManager.AddVectorParameter("Te", "", "", GH_ParamAccess.list);
            pManager.RegisterParam(ParamTopo.Param_IEN());
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<GH_Internode> IN;
            DA.GetDataTree(1, out IN);
            List<Curve> cv = new();
            DA.GetDataList(0, cv);
            // Dropping the last element merges sibling branches, e.g. {0;0;3} and {0;0;4} both
            // become {0;0}.
            var Paths_noBranch=IN.Paths.Select(i=>i.CullElement());
            var paths = Paths_noBranch.Distinct(new pcp());
            bool reverseVectors=true;

            DA.GetData(2, ref reverseVectors);
            // True gives end vectors opposite to the frame vector; false keeps the frame's
            // direction.
            int reverseMod=reverseVectors?1:-1;

            // Entry i counts how many inter-node branches share the i-th distinct path, in
            // first-seen order, and so is the point count for curve i.
            List<int> CountPerCurve= paths.Select(i => Paths_noBranch.Count(j => j == i)).ToList();

            if (CountPerCurve.Count!=cv.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"The number of curves and the branches in topology must be the same");
                return;
            }


            var DP = new DataTree<Point3d>();
            var DT= new DataTree<Vector3d>();

            List<Point3d> startPoints = new();
            List<Vector3d> vectorFromStarts = new();
            List<Point3d> endPoints = new();
            List<Vector3d> vectorFromEnds = new();
            // Each curve's branch is this path plus the curve index, so branch order follows curve
            // order.
            GH_Path mainPath = DA.ParameterTargetPath(0).AppendElement(DA.Iteration);
            for (int i = 0; i < cv.Count; i++)
            {
                GH_Path branchPath = mainPath.AppendElement(i);
                List<Vector3d> Td;
                var p0 = div(cv[i], CountPerCurve[i], out Td);
                DP.AddRange(p0, branchPath);
                DT.AddRange(Td, branchPath);

            }


            foreach (var item in IN.ToGraph().GetInterCons())
            {

                // Branch(int) selects by position, so an inter-node's Level must equal the index
                // of its curve and its Index must fall below that curve's point count.
                startPoints.Add(DP.Branch(item.Item1.Level)[item.Item1.Index]);
                endPoints.Add(DP.Branch(item.Item2.Level)[item.Item2.Index]);

                vectorFromStarts.Add( DT.Branch(item.Item1.Level)[item.Item1.Index]);
                // Negation turns the end vector around; with reverseMod at -1 the two signs
                // cancel.
                vectorFromEnds.Add(reverseMod*-DT.Branch(item.Item2.Level)[item.Item2.Index]);
                
            }

            DA.SetDataTree(0, DP);
            DA.SetDataList(1, startPoints);
            DA.SetDataList(2, vectorFromStarts);
            DA.SetDataList(3, endPoints);
            DA.SetDataList(4, vectorFromEnds);
            DA.SetDataTree(5, IN.ToGraph().GetCIT());
        }
        /// <summary>
        /// DivideByCount with end points included returns n parameters for n-1 spans, e.g. n=3
        /// gives start, middle and end.
        /// </summary>
        private List<Point3d> div(Curve c, int n, out List<Vector3d> vv)
        {
            // A count of 1 gives zero spans, which DivideByCount does not accept, so that case
            // takes the curve start directly.
            var tex = n > 1 ? c.DivideByCount(n - 1, true) : new[] { c.Domain.Min };
            vv = tex.Select(i => pez(c, i)).ToList();

            return tex.Select(c.PointAt).ToList();
        }
        /// <summary>
        /// Returns the Y axis of the frame FrameAt builds at parameter k; the frame's X axis is the
        /// curve tangent.
        /// </summary>
        private Vector3d pez(Curve c, double k)
        {
            c.FrameAt(k, out var pl);

            return pl.YAxis;

        }
        /// <summary>
        /// Equality uses the path's == operator and its own hash, so Distinct keeps one copy of
        /// each grouped path.
        /// </summary>
        internal class pcp : IEqualityComparer<GH_Path>
        {
            public bool Equals(GH_Path x, GH_Path y)
            {
                return x == y;
            }

            public int GetHashCode(GH_Path obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
