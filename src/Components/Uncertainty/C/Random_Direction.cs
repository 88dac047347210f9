/*
 * Generates a list of random unit vectors spread over the sphere, or over the XY circle in Planar
 * mode, chosen from the right-click menu. There is no seed input. Each solve reseeds from the
 * canvas position plus a draw from the previous generator, so results change on every recompute.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Random_Direction : Heteroptera_Component
    {
        /// <summary>
        /// A full turn, 2π, the azimuth range.
        /// </summary>
        private readonly double _pix = Math.PI * 2;
        Random _rnd = new Random();

        public Random_Direction()
          : base("RND Direction", "Create random unit vectors" + Resources.s_refresh + " ")
        { }

        protected override Bitmap Icon => Resources.random_vector_1;

        public override System.Guid ComponentGuid => new Guid("{c84cfe41-e531-47ff-968d-bd251669970a}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            var l1 = Menu_AppendItem(menu, "Planar", Lingoba, true, GetValue("isflat", false));
            l1.ToolTipText = "Generate items in Phi Plane";
        }

        public void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue("isflat", !GetValue("isflat", false));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) => pManager.AddIntegerParameter("Number", "N", "Number of directions", GH_ParamAccess.item, 12);

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) => pManager.Register_VectorParam("Vectors", "V", "Generated Directions", GH_ParamAccess.list);

        protected override void SolveInstance(IGH_DataAccess da)
        {
            int count = 0;
            da.GetData(0, ref count);

            System.Drawing.PointF x = base.Attributes.Pivot;
            // For example, pivot (50.5, 10) gives 50500 + 10 = 50510, plus an offset below 10000
            // from the previous generator.
            int seed = ((int)((x.X * 1000) + x.Y)) + _rnd.Next(10000);
            _rnd = new Random(seed);

            Message = GetValue("isflat", false) ? "Planar" : "Three-Dimensional";

            var vectors = new List<Rhino.Geometry.Vector3d>();
            var rr = new List<Double>();
            double index;
            double plLonX = 0;
            for (int i = 0; i < count; i++)
            {
                index = Rnd(_pix);
                if (GetValue("isflat", false))
                {
                    plLonX = 0;
                }
                else
                {
                    // Rnd(1) is a uniform draw in [0, 1), and Rnd(2) < 1 is an even coin for the
                    // sign. Asin makes the z component uniform in [-1, 1], which gives an even
                    // spread over the sphere.
                    plLonX = Math.Asin(Rnd(1)) * (Rnd(2) < 1 ? 1 : -1);
                }
                vectors.Add(Pointer(index, plLonX));
            }

            da.SetDataList(0, vectors);
        }

        /// <summary>
        /// Returns a uniform draw scaled to [0, s).
        /// </summary>
        private double Rnd(double s) => _rnd.NextDouble() * s;

        /// <summary>
        /// The XY part has magnitude cos b and z is sin b, so the vector has unit length for any a
        /// and b.
        /// </summary>
        private Rhino.Geometry.Vector3d Pointer(double a, double b) => new Rhino.Geometry.Vector3d(Math.Cos(a) * Math.Cos(b), Math.Sin(a) * Math.Cos(b), Math.Sin(b));
    }
}
