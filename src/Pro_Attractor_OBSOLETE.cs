using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;
using Grasshopper.GUI.Gradient;

namespace Heteroptera
{
    public class Pro_Attractor_OBSOLETE : Components.Vectors.A_Vectors.Heteroptera_Component
    {
        /// <summary>
        ///     Initializes a new instance of the Pro_Attractor_OBSOLETE class.
        /// </summary>
        public Pro_Attractor_OBSOLETE() : base("Biottractor",
            "Advanced multi-attraction system for finding a Congestive value ")
        {
        }

        private List<Color> cols;

        private readonly GH_Gradient gradient = GH_Gradient.Heat();

        /// <summary>
        ///     Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => Properties.Resources.attractori;

        /// <summary>
        ///     Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{03D2918C-519B-49E9-9ED4-DE17E509B89C}");

        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        private List<Point3d> points;


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Attractor", "A", "Points as attractor",
                GH_ParamAccess.list);

            pManager.AddPointParameter("Points", "P", "Points to calculate from",
                GH_ParamAccess.list);

            pManager.AddNumberParameter("Strength", "S", "Strength of  each jellum [0~1]",
                GH_ParamAccess.list, new List<double> {0.5});

            pManager.AddNumberParameter("Coefficient ", "C", "Coefficient number  that can be >0 or <0  ",
                GH_ParamAccess.item, 10);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Value", "V", "Output value per each point",
                GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance()
        {
            points = new List<Point3d>();
            cols = new List<Color>();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var A = new List<Point3d>();
            var P = new List<Point3d>();
            var C = 1d;
            var S = new List<double>();

            DA.GetDataList(0, P);
            DA.GetDataList(1, A);
            DA.GetDataList(2, S);

            DA.GetData(3, ref C);

            // ns is the last valid index into S, so points past the end of the strength list keep
            // reusing the final strength value.
            var ns = S.Count - 1;

            var nums = new List<double>();
            foreach (var j in A)
            {
                // Distances are taken from this attractor-list item to every point in the other
                // list; the score for one item is a product over all of them.
                var r = P.Select(item => j.DistanceTo(item)).ToList();
                var score = 1.0;
                var sc = 0;
                foreach (var i in r)
                {
                    // Each factor is Bound(S)^(-C) raised to 1/distance, so nearer points
                    // contribute more strongly. With S=0.5, C=10 and distance 2, the factor is
                    // 0.5^-10 = 1024, then 1024^(1/2) = 32.
                    var den = Math.Pow(S[sc].Bound(), -C);
                    // The index stops advancing at ns instead of wrapping, so an empty S list
                    // throws on S[0] here.
                    if (sc < ns) sc++;
                    // A distance of zero gives 1/0 = infinity, so a coincident point makes the
                    // score infinite or zero; an infinite one is capped below.
                    score *= Math.Pow(den, 1 / i);
                }

                nums.Add(score);
            }

            // A point on an attractor takes the highest finite score, as in Attractor.
            var cap = nums.Where(v => !double.IsInfinity(v)).DefaultIfEmpty(1.0).Max();
            nums = nums.Select(v => double.IsInfinity(v) ? cap : v).ToList();
            // Normalize works in place, so the preview colours below use the normalized scores too.
            DA.SetDataList(0, nums.Normalize());
            // Colours and points are appended in the same order, so cols[i] always matches
            // points[i] when drawing.
            cols.AddRange(nums.Select(i => gradient.ColourAt(1 - i)));
            points.AddRange(A);
        }


        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Locked) return;
            for (var i = 0; i < points.Count; i++)
                args.Display.DrawPoint(points[i], Rhino.Display.PointStyle.Simple, 5, cols[i]);
        }
    }
}
