/*
 * Scores each input point from its distances to a list of attractor points, each weighted by a
 * strength raised to a coefficient, and previews the normalized scores as coloured points. Every
 * attractor multiplies the point's score by its strength factor to the power 1/distance, so nearer
 * attractors weigh more. Infinite scores are capped and the list is normalized. Colours and points
 * are then stored for the preview, and BeforeSolveInstance clears them before each solve.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;
using Heteroptera.Kernel.Assets;

namespace Heteroptera.Components.Vectors.A_Vectors {
    public class Bionic_Attractor : Heteroptera_Component {
        private List<Color> cols;
        private List<Point3d> points;

        private readonly GH_Gradient gradient =
            GH_Gradient.Heat();

        public Bionic_Attractor() : base("Biottractor",
            "Advanced multi-attraction system for" +
            " finding a Congestive value ") { }

        protected override Bitmap Icon => Properties.Resources.AttractorPlus;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddPointParameter("Points", "P", "Points to calculate from",
                GH_ParamAccess.list);
            pManager.AddPointParameter("Attractor", "A", "A list of points as an attractor set",
                GH_ParamAccess.list);
            pManager.AddNumberParameter("Strength", "S", "Strength of " +
                                                         " each attractor [0~1]", GH_ParamAccess.list,
                new List<double> { 0.5 });
            // For a bounded strength below 1, a positive coefficient makes the strength factor
            // above 1 and a negative one makes it below 1. This decides whether nearness raises or
            // lowers the score.
            pManager.AddNumberParameter("Coefficient ", "C", "Coefficient number " +
                                                             " that can be >0 or <0 " +
                                                             " ", GH_ParamAccess.item, 10);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.Register_DoubleParam("Value", "V", "Output value per each point",
                GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance() {
            points = new List<Point3d>();
            cols = new List<Color>();
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            var ptss = new List<Point3d>();
            var atts = new List<Point3d>();
            double scce = 1;
            var scc = new List<double>();
            DA.GetDataList(1, atts);
            DA.GetDataList(0, ptss);
            DA.GetDataList(2, scc);
            DA.GetData(3, ref scce);
            // Index of the last strength; attractors beyond the end of the strength list reuse it.
            var nth = scc.Count - 1;
            var values = new List<double>();
            foreach (var ps in ptss) {
                var ls = atts.Select(item => ps.DistanceTo(item)).ToList();

                // Running product over the attractors; it stays 1 when there are none.
                double tpp = 1;
                var ani = 0;
                foreach (var lx in ls) {
                    // With a bounded strength of 0.5 and C = 10 this is 0.5^-10 = 1024. An
                    // attractor at distance 2 then multiplies the score by 1024^0.5 = 32, and one
                    // at distance 10 by only 2.
                    var strength = Math.Pow(Heterotools.Bound(scc[ani]), -scce);
                    if (ani < nth)
                        ani += 1;
                    // A point that coincides with an attractor gives 1/0 = infinity, so the factor
                    // goes to 0, 1 or infinity depending on whether the strength is below, at or
                    // above 1; an infinite score is capped below.
                    tpp *= Math.Pow(strength, (1 / lx));
                }

                values.Add(tpp);
            }

            // A point on an attractor takes the highest finite score, as in Attractor.
            var cap = values.Where(v => !double.IsInfinity(v)).DefaultIfEmpty(1.0).Max();
            // The capped scores are rescaled by Heterotools.Normalize, and the colours below come
            // from the reversed heat gradient as in Attractor.
            var normalized = Heterotools.Normalize(values.Select(v => double.IsInfinity(v) ? cap : v).ToList());
            DA.SetDataList(0, normalized);
            cols.AddRange(normalized.Select(i => gradient.ColourAt(1 - i)));

            // Points are added in the same order as their colours, so DrawViewportWires can pair
            // them by index.
            points.AddRange(ptss);
        }

        public override BoundingBox ClippingBox => points?.Any() != true ? BoundingBox.Empty : new BoundingBox(points);

        /// <summary>
        /// Draws each point as a size-5 control point in its score colour, and draws nothing while
        /// the component is locked.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args) {
            if (Locked) return;
            for (var i = 0; i < points.Count; i++) {
                args.Display.DrawPoint(points[i], PointStyle.ControlPoint, 5, cols[i]);
            }
        }


        public override Guid ComponentGuid => new Guid("a8d8eb34-fb6d-4526-85a6-84e05e1e971b");
    }
}
