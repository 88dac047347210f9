/*
 * Component that builds a point attractor field with Gaussian decay. A location, an effective
 * distance and a charge are copied into the properties of one Field_Gaussian, which is placed in a
 * GH_Field on the only output. All three inputs must be read and must be finite before anything is
 * produced; otherwise the output stays unset.
 */
using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel;
using System;
using Heteroptera.Kernel.FieldBasis;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Drawing;

namespace Heteroptera.Components.Vectors.B_Fields
{
    public class Gaussian_Effect_Field : Heteroptera_Component
    {
        public Gaussian_Effect_Field() : base("GPF", "Create a point attractor field with Gaussian decay within a certain distance")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Location of point charge", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "D", "The effective distance of charge potential", GH_ParamAccess.item, 2);
            pManager.AddNumberParameter("Charge", "C", "Charge of point object", GH_ParamAccess.item, 1);

            pManager.HideParameter(0);
        }

        protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", "Field due to point charge", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d point = Point3d.Unset;
            double charge = double.NaN, distance = double.NaN;
            // The || chain stops at the first input GetData cannot read and returns, so later
            // inputs are not fetched in that case.
            if (!DA.GetData(0, ref point)
                || !DA.GetData("Charge", ref charge)
                || !DA.GetData("Distance", ref distance)) { return; }

            // A point still Unset, or a charge or distance that is NaN, infinite or unset, ends
            // the solve with the output left empty.
            if (!point.IsValid
                || !RhinoMath.IsValidDouble(charge)
                || !RhinoMath.IsValidDouble(distance)) return;

            // Values are assigned through an object initializer, so they are set after
            // Field_Gaussian's parameterless constructor has run.
            var newField = new Field_Gaussian() { Location = point, Charge = charge, Distance = distance };
            GH_Field field = new GH_Field();
            field.Elements.Add(newField);
            DA.SetData(0, field);
        }

        protected override Bitmap Icon => Properties.Resources.f_attro;
        public override Guid ComponentGuid => new Guid("e4fc250b-7b39-4246-8984-ada57c327e2b");
    }
}
