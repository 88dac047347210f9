/*
 * Scores every point of a tree by how close it lies to a mixed set of attractor geometry, and
 * previews the scores as coloured points. SolveInstance sorts the attractors by type and gathers
 * each point's distances to all of them. It folds those distances into one score with jellum,
 * replaces infinite scores, then rescales them in the Tree or List mode chosen from the context
 * menu. BeforeSolveInstance resets the point and colour lists, each SolveInstance call fills them
 * in step, and ClippingBox and DrawViewportWires read them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;

namespace Heteroptera.Components.Vectors.A_Vectors {
    public class Attractor : Heteroptera_Component {
        /// <summary>
        /// Preview colours, one per entry in _points and in the same order; DrawViewportWires reads
        /// both by the same index.
        /// </summary>
        private List<Color> _cols;
        private List<Point3d> _points;

        private readonly GH_Gradient _gradient =
            GH_Gradient.Heat();

        public Attractor() : base("Attractor",
            "Magnetic attractor with normalized value. It is a quick multi-type " +
            " multi-attractor returning a congestive always-normal value between 0~1") { }

        protected override Bitmap Icon => Properties.Resources.Attractor;


        public override void CreateAttributes() {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu) {
            Menu_AppendSeparator(menu);
            ((System.Windows.Forms.ToolStripMenuItem)
                Menu_AppendItem(menu, "Tree Normalizer", Bipolariom, true, GetValue("istree", true))
            ).ToolTipText = "Normalize numbers within all values in the tree";
        }

        /// <summary>
        /// Flips the stored "istree" flag (default true) behind an undo record, then expires the
        /// solution so the outputs are recomputed in the new mode.
        /// </summary>
        public void Bipolariom(object sender, EventArgs e) {
            RecordUndoEvent("Tree/List");
            SetValue("istree", !GetValue("istree", true));
            ExpireSolution(true);
        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddPointParameter("Points", "P", "Set of nodes to calculate the value from",
                GH_ParamAccess.tree);
            pManager.AddGeometryParameter("Attractors", "A",
                "List of Points, Curves, Meshes, Surfaces or Breps as an attractor set", GH_ParamAccess.list);
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.Register_DoubleParam("Value", "V", "The set of Values between 0~1 per points",
                GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance() {
            _points = new List<Point3d>();
            _cols = new List<Color>();
        }

        protected override void SolveInstance(IGH_DataAccess da) {
            var tree = new GH_Structure<GH_Point>();
            List<IGH_Goo> goos2 = new List<IGH_Goo>();

            da.GetDataList(1, goos2);
            da.GetDataTree(0, out tree);
            var istree = GetValue("istree", true);
            Message = istree ? "Tree" : "List";
            var crvs = goos2.OfType<GH_Curve>().ToList().Select(s => s.Value).ToList().ToList();
            var lines = goos2.OfType<GH_Line>().ToList().Select(s => s.Value).ToList().ToList();
            var rps = goos2.OfType<GH_Point>().ToList().Select(s => s.Value).ToList().ToList();
            var msh = goos2.OfType<GH_Mesh>().ToList().Select(s => s.Value).ToList().ToList();
            var brps = goos2.OfType<GH_Brep>().ToList().Select(s => s.Value).ToList().ToList();
            // Surfaces join the Brep list and are measured like Breps, since GH_Surface holds its
            // value as a Brep.
            brps.AddRange(goos2.OfType<GH_Surface>().ToList().Select(s => s.Value).ToList().ToList());
            var values = new DataTree<double>();

            foreach (var item in tree.Paths) {
                var points = tree.get_DataList(item).Select(i => i.Value).ToList().ToList();
                var iok1 = new List<double>();

                foreach (var sp in points) {
                    var xDist = rps.Select(jj => (jj.DistanceTo(sp))).ToList().ToList();
                    // Passing false measures to the unbounded line rather than the segment, so
                    // lines act as infinite attractors.
                    xDist.AddRange(lines.Select(jj => jj.DistanceTo(sp, false)).ToList().ToList());
                    xDist.AddRange(brps.Select(jj => sp.DistanceTo(jj.ClosestPoint(sp))).ToList().ToList());
                    xDist.AddRange(msh.Select(jj => sp.DistanceTo(jj.ClosestPoint(sp))).ToList().ToList());
                    foreach (var curve in crvs) {
                        // ClosestPoint yields a curve parameter, which PointAt turns back into the
                        // point to measure to.
                        curve.ClosestPoint(sp, out double cd);
                        xDist.Add(sp.DistanceTo(curve.PointAt(cd)));
                    }

                    // The distances are gathered in the order points, lines, Breps, meshes,
                    // curves, but jellum multiplies them, so the order does not change the score.
                    iok1.Add(jellum(xDist));
                }

                values.AddRange(iok1, item);
            }

            // A point lying on an attractor has a zero distance, so jellum returns infinity. Such
            // scores take the largest finite score, or 1 if none is finite, so the min, max and
            // normalization below stay finite.
            var cap = values.AllData().Where(v => !double.IsInfinity(v)).DefaultIfEmpty(1.0).Max();
            foreach (var br in values.Branches)
                for (var i = 0; i < br.Count; i++)
                    if (double.IsInfinity(br[i])) br[i] = cap;
            var dp = values.AllData();
            var min = dp.Min();
            var max = dp.Max();

            foreach (var dt in values.Branches) {
                var dt1 = dt.ToList();
                // Tree mode scales every branch against the min and max of the whole tree, which
                // keeps branches comparable; List mode calls the overload without bounds on each
                // branch alone.
                var values2 = istree ? Heterotools.Normalize(dt1, min, max) : Heterotools.Normalize(dt1);
                dt.Clear();
                dt.AddRange(values2.ToList());
            }

            // Colours come from the reversed heat gradient, so a score of 1 takes the gradient's
            // position 0.
            _cols.AddRange(values.AllData().Select(i => _gradient.ColourAt(1 - i)).ToList());
            _points.AddRange(tree.FlattenData().Select(i => i.Value).ToList());
            da.SetDataTree(0, values);
        }


        /// <summary>
        /// Returns the product of the distances raised to -0.01/n. For distances 2 and 8 the
        /// product is 16 and the result is 16^-0.005 ≈ 0.986. Nearer points give smaller products
        /// and so larger scores, and a zero distance gives infinity.
        /// </summary>
        public static double jellum(IEnumerable<double> x) {
            return Math.Pow(x.Aggregate((double) 1, (current, i) => current * i),
                -0.01 / x.Count());
        }

        /// <summary>
        /// Same score with the exponent -k/n, so k = 0.01 matches the overload above for non-empty
        /// input. Without a seed, Aggregate throws InvalidOperationException on an empty sequence.
        /// </summary>
        public static double jellum(IEnumerable<double> x, double k) {
            return Math.Pow(x.Aggregate((current, i) => current * i),
                k / -x.Count());
        }

        public override BoundingBox ClippingBox => _points?.Any() != true
            ? BoundingBox.Empty
            : new BoundingBox(_points);

        public override void DrawViewportWires(IGH_PreviewArgs args) {
            if (Locked) return;
            for (var i = 0; i < _points.Count; i++) {
                args.Display.DrawPoint(_points[i], PointStyle.ControlPoint, 5,
                    _cols[i]);
            }
        }

        public override Guid ComponentGuid => new Guid("1ed2e466-91c8-46db-be8e-4d3b14fc9144");
    }
}
