/*
 * Stacks curves in list order by cutting each one with every curve after it, so later shapes sit
 * on top. For curves A, B and C the output is the pieces of A minus B minus C, then the pieces of
 * B minus C, then C whole.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Rhino;
using Rhino.Geometry;

using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Geometry.C
{
    public class Overlay : Heteroptera_Component
    {
        double tol;
        public Overlay() : base("Overlay", "Overlay shapes in order") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "C", "Overlaying  shapes", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Optional base-plane", GH_ParamAccess.item);

            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Result", "R", "Result outlines of boolean difference (A - B)", GH_ParamAccess.list);
        }
        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            // The document tolerance is cached once per solution for the boolean differences.
            tol = GH_Component.DocumentTolerance();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> curves = new List<Curve>();
            DA.GetDataList(0, curves);

            List<Curve> result = new List<Curve>();

            for (int i = 0; i < curves.Count; i++)
            {
                // temp holds what is left of curve i. Each later curve is subtracted from every
                // remaining piece, and a piece whose difference returns no curves drops out. A
                // curve may therefore add no outline at all.
                List<Curve> temp = new List<Curve> { curves[i] };
                for (int j = i + 1; j < curves.Count; j++)
                {

                    List<Curve> current = new List<Curve>();

                    Curve q = curves[j];
                    foreach(var currentCurve in temp)
                    {
                        current.AddRange(Curve.CreateBooleanDifference(currentCurve, q, tol));

                    }
                    temp = current;
                }
                // The last curve has no later curves, so it is added unchanged.
                result.AddRange(temp);
            }
            DA.SetDataList(0, result);
        }       
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.g_overlay;
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("4fad8d51-7136-4d0f-8ad2-3dce22e16f42"); }
        }
    }
}
