/*
 * Builds a field that rotates the tensors of a base field, taking rotation axes from a second
 * field and angle values from an optional third, scaled by a factor. No tensors are evaluated
 * here: the output field holds a single rotation element that references the three input fields
 * and the factor.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.FieldBasis;
using Heteroptera.Properties;

namespace Heteroptera.Components.Vectors.C_FieldTools
{
    public class Rotate_Field : Heteroptera_Component
    {
        public Rotate_Field() : base("FRotate", "Rotate a field's tensors by other fields") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {   
            pManager.AddFieldParameter("Field", "F","Input base Field whose tensors are to rotate", GH_ParamAccess.item);
            pManager.AddFieldParameter("Axis", "A", "Axis field whose tensors are used as the rotation axes.", GH_ParamAccess.item);
            pManager.AddFieldParameter("Rotary", "R", "Rotary Field whose scalar values affect the angle of rotation", GH_ParamAccess.item);
            pManager.AddNumberParameter("Factor ", "C", "The coefficient factor for the rotation angle", GH_ParamAccess.item, 1.0);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_FieldParam("Field", "F", Resources.dsf_fieldResult, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Field Fi = null;
            GH_Field Fa = null;
            // Rotary is optional, so when it is not connected this stays null and the rotation
            // element receives null.
            GH_Field Fr = null;
            GH_Field Fo = new GH_Field();

            // Matches the registered input default of 1.0.
            var coe = 1.0;

            DA.GetData(0, ref Fi);
            DA.GetData(1, ref Fa);
            DA.GetData(2, ref Fr);
            DA.GetData(3, ref coe);

            Fo.Elements.Add(new Field_Rotate(){
                BaseField = Fi,
                Axis = Fa,
                Rotary = Fr,
                Factor = coe
            });
            DA.SetData(0,Fo);
        }

        protected override Bitmap Icon => Resources.f_Rotate;

        public override Guid ComponentGuid => new Guid("357d5cef-228b-4448-b7fb-c4e8514465d8");
    }
}
