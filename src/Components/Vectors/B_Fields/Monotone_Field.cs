/*
 * Component that wraps one vector in a Field_Monotone and emits it inside a GH_Field with that
 * single element. The vector input defaults to the world Z axis, so an unconnected component still
 * produces a field from (0,0,1).
 */
using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel;
using System;
using Heteroptera.Components.Vectors.B;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;

namespace Heteroptera.Components.Vectors.B_Fields
{ 
    public class Monotone_Field : Heteroptera_Component
    {
        public Monotone_Field() : base ("MonoF", "Create a simple monotone field out of a vector") { }

        protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter
                ("Vector", "V", "Uniform tensor", GH_ParamAccess.item, Vector3d.ZAxis);
        }

        protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_FieldParam ("Field", "F", "Monotone Field", GH_ParamAccess.item);
        }

        protected override void SolveInstance (IGH_DataAccess DA)
        {
            // No validity check follows, so if GetData reads nothing, Vector3d.Unset itself is
            // what Field_Monotone receives.
            Vector3d direction = Vector3d.Unset;
            GH_Field monoField = new GH_Field();
            DA.GetData (0, ref direction);

            monoField.Elements.Add
                (new Field_Monotone (direction));
            
            DA.SetData (0, monoField);
        }

        protected override Bitmap Icon => Properties.Resources.f_Vector;
        public override Guid ComponentGuid => new Guid("4fc272e5-ccef-4dc7-88ee-0d96a430830c");
    }
}
