/*
 * Generates a list of random vectors. Each direction comes from an azimuth and an elevation, and
 * each length is drawn from a domain. The Planar menu flag, stored with SetValue, forces the
 * elevation to zero. There is no seed input, so results are not tied to a chosen seed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Random_Vectors : Random_Component
    {
        public Random_Vectors()
          : base("RandVect", "Create random vectors in random directions with diverse lengths in a specific domain. \nRight-click to choose [Planar] mode if needed")
        { }

        protected override Bitmap Icon => Resources.random_vector;

        public override System.Guid ComponentGuid => new Guid("{92fc91ad-6f86-4712-950a-2daf203be40d}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            var l1 = Menu_AppendItem(menu, "Planar", Lingoba, true, GetValue("isflat", false));
            l1.ToolTipText = "Generate items in Phi Plane";
        }

        /// <summary>
        /// Records the undo state before flipping the flag, then expires the solution so the mode
        /// and the Message label update at once.
        /// </summary>
        public void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue("isflat", !GetValue("isflat", false));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Number", "N", "Number of directions", GH_ParamAccess.item, 12);
            pManager.AddIntervalParameter("Length", "L", "Domain of possible length for vectors",
                GH_ParamAccess.item, new Interval(1, 5));
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vectors", "V", "Generated Directions", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            #region Vectorisation

            int count = 0;
            da.GetData(0, ref count);

            Interval dom = default;
            da.GetData(1, ref dom);

            Message = GetValue("isflat", false) ? "Planar" : "Three-Dimensional";

            var vectors = new List<Vector3d>();
            List<double> length = new List<double>();
            double p1 = 0;
            double p2 = 0;

            for (int i = 0; i < count; i++)
            {
                // The azimuth p1 covers a full turn when Rnd() lies in [0, 1).
                p1 = Rnd() * Math.PI * 2;
                if (GetValue("isflat", false))
                {
                    p2 = 0;
                }
                else
                {
                    // Rnd() * 2 < 1 is a coin for the elevation sign. Asin of the draw sets the
                    // elevation's sine directly, so that sine is spread evenly.
                    p2 = Math.Asin(Rnd()) * (Rnd() * 2 < 1 ? 1 : -1);
                }
                // The length comes from the domain at a drawn parameter: with the default 1 to 5,
                // a draw of 0.5 gives 3. A reversed domain still works because ParameterAt
                // interpolates from T0 to T1.
                vectors.Add(Pointer(p1, p2) * dom.ParameterAt(Rnd()));
            }

            da.SetDataList(0, vectors);
            #endregion
        }
    }
}
