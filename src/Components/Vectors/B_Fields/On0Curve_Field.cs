/*
 * Component that turns a curve into a curve Gaussian attractor field. The curve, distance, charge
 * and angle are passed to one Field_Curve, which is emitted in a single-element GH_Field. Its
 * inputs and solve steps match the tangent-aligned curve component in this document; only the
 * element type built differs.
 */
using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel;
using System;
using Heteroptera.Kernel.FieldBasis;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;

namespace Heteroptera.Components.Vectors.B_Fields
{
    public class On0Curve_Field : Heteroptera_Component
    {
        public On0Curve_Field() : base("CurF", "Create a curve Gaussian attractor field")
        {
        }

        protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", Properties.Resources.dsf_Curve, GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "D", Properties.Resources.dsf_Distance, GH_ParamAccess.item, 20);
            pManager.AddNumberParameter("Angle", "A", Properties.Resources.dsf_Rotation, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Charge", "C", Properties.Resources.ds_Charge, GH_ParamAccess.item, 1);

            pManager.HideParameter (0);
        }

        protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", Properties.Resources.dsf_fieldResult, GH_ParamAccess.item);
        }

        protected override void SolveInstance (IGH_DataAccess DA)
        {
            Curve curve = null;
            double distance = 1, charge = 1, rotation = 0;
            // Read order has no effect here; each GetData call fills its own local.
            DA.GetData ("Charge", ref charge);
            
            DA.GetData("Curve", ref curve);
            DA.GetData("Angle", ref rotation);
            DA.GetData("Distance", ref distance);

            // An invalid curve ends the solve and leaves the output unset.
            if (!curve.IsValid)
                return;

            // Arguments go in the order curve, distance, charge, rotation, not the registration
            // order.
            var newField = new Field_Curve(curve, distance, charge, rotation);
            GH_Field field = new GH_Field();
            field.Elements.Add(newField);
            DA.SetData(0, field);

        }

        protected override Bitmap Icon => Properties.Resources.f_cvrs;
        public override Guid ComponentGuid => new Guid("d6511411-e70c-4240-9f9f-73c2e409ce6a");
    }
}
