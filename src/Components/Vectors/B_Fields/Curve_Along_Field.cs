/*
 * Grasshopper component that reads a curve and three numbers, wraps them in one Field_Along
 * element and emits that element as a one-element GH_Field. SolveInstance fetches each input by
 * its registered name, so the names in RegisterInputParams and the GetData calls must stay
 * identical. A curve that fails Rhino's IsValid check ends the solve without setting the output.
 */
using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.FieldBasis;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace Heteroptera.Components.Vectors.B_Fields
{
    public class Curve_Along_Field : Heteroptera_Component
    {
        public Curve_Along_Field() : base ("AlongF", "Create a field that is tangent-aligned to the given curve")
        {
        }

        protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", Properties.Resources.dsf_Curve, GH_ParamAccess.item);
            // Distance defaults to 20, angle to 0 and charge to 1; when these defaults reach
            // GetData they replace the local starting values in SolveInstance.
            pManager.AddNumberParameter("Distance", "D", Properties.Resources.dsf_Distance, GH_ParamAccess.item, 20);
            pManager.AddNumberParameter("Angle", "A", Properties.Resources.dsf_Rotation, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Charge", "C", Properties.Resources.ds_Charge, GH_ParamAccess.item, 1);

            // Hiding index 0 keeps the curve input from being previewed in the viewport.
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
            DA.GetData ("Charge", ref charge);
            
            DA.GetData("Curve", ref curve);
            DA.GetData("Angle", ref rotation);
            DA.GetData("Distance", ref distance);

            // Returning here leaves the Field output unset for this solve.
            if (!curve.IsValid)
                return;

            // The constructor takes distance, charge and rotation in that order, which differs
            // from the order the inputs were registered in.
            var newField = new Field_Along(curve, distance, charge, rotation);
            GH_Field field = new GH_Field();
            field.Elements.Add(newField);
            DA.SetData (0, field);

        }

        protected override Bitmap Icon => Properties.Resources.f_along;
        public override Guid ComponentGuid => new Guid("1e9fe404-c030-48e3-8f9a-92adecf288f3");
    }
}
