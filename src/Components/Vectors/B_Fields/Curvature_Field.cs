/*
 * Wraps a curve-based field in a Grasshopper field value so other field components can consume it.
 * Solving reads the charge, curve and distance inputs. It stops without output when the curve is
 * missing or invalid. Otherwise it builds one Field_Curvature from those three values and outputs
 * it as the only element of a new GH_Field.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.FieldBasis;
using Rhino.Geometry;
using System;

namespace Heteroptera.Components.Vectors.B_Fields
{
    public class Curvature_Field : Heteroptera_Component
    {
        public Curvature_Field() : base("CurvatureF", "Create a field based on a curve's curvature'")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", Properties.Resources.dsf_Curve, GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "D", Properties.Resources.dsf_Distance, GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Charge", "C", Properties.Resources.ds_Charge, GH_ParamAccess.item, 1);
            pManager.HideParameter(0);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", Properties.Resources.dsf_fieldResult, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve C = null;
            // Both numbers start at 1, matching the registered defaults, so they stay 1 if an
            // input yields nothing.
            double dist = 1;
            double ch = 1;
            DA.GetData("Charge", ref ch);
            DA.GetData("Curve", ref C);
            DA.GetData("Distance", ref dist);
            // An invalid curve is treated like a missing one, and the output parameter receives
            // nothing for this iteration.
            if (C == null || !C.IsValid)
                return;
            var F = new Heteroptera.Kernel.FieldBasis.Field_Curvature(C, dist, ch);
            // The field is emitted as a single-element container, which is the form the other
            // field components merge and sample.
            GH_Field sF = new GH_Field { Elements = { F, } };
            DA.SetData(0, sF);
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.f_curvature;
        public override Guid ComponentGuid => new Guid("edd2fa07-463f-4e0e-87c4-ad9135d07695");
    }
}
