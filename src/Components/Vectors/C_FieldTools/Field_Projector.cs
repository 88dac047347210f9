/*
 * Builds a field that projects a base field onto a datum object. The datum's Grasshopper type name
 * picks one projection element, which gets the base field, the datum geometry and the Absolute
 * flag. The output is a new field holding only that element, so no tensors are computed here. An
 * unrecognised datum type raises an error and leaves the output unset.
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
    public class Field_Projector : Heteroptera_Component
    {
        public Field_Projector() : base("FProjector", "Project a field on a datum.\nA datum can be [Plane, MetaVector, Field, Mesh, Surface] ") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", "Input Field to Project (Base Field)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Datum", "D", "Object to project the field on. Supported types as a Datum are:\n [Plane, MetaVector, Field, Surface, Mesh]", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Absolute", "A", "Absolute Projection. If true, the tensor will be calculated from the projection point on datum, otherwise the projection just be applied to the vector in place  ", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_FieldParam("Field", "F", Resources.dsf_fieldResult, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Field Fo = new GH_Field();
            GH_Field Fi = new GH_Field();

            IGH_Goo f = null;
            var abs = false;

            DA.GetData("Field", ref Fi);
            DA.GetData("Datum", ref f);
            // The flag is handed unchanged to whichever projection element is built.
            DA.GetData(2, ref abs);

            // Dispatch goes by the goo's type name string, so only these five exact names are
            // accepted.
            switch (f.TypeName){
                case "Plane":
                    Fo.Elements.Add(new Field_Project_Plane(abs) {BaseField = Fi, Datum = (f as GH_Plane).Value});
                    break;
                case "Surface":
                    // Only the first face of the surface is used, converted to a NURBS surface.
                    Fo.Elements.Add(new Field_Project_Surface(abs) {BaseField = Fi, Datum = (f as GH_Surface).Value.Faces[0].ToNurbsSurface()});
                    break;
                case "Mesh":
                    Fo.Elements.Add(new Field_Project_Mesh(abs) { BaseField = Fi, Datum = (f as GH_Mesh).Value });
                    break;
                case "MetaVector":
                    Fo.Elements.Add(new Field_Project_MetaVector(abs) {BaseField = Fi, Datum = (f as GH_MetaVector).Value});
                    break;
                case "Field":
                    // A field datum is passed as the wrapper itself rather than as an inner value.
                    Fo.Elements.Add(new Field_Project_Field(abs) { BaseField = Fi, Datum = f as GH_Field});
                    break;
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Implement a correct object(Plane, Surface or Mesh) asthe trap. ");
                    return;
            }
            DA.SetData(0, Fo);
        }

        protected override Bitmap Icon => Resources.f_Projection;

        public override Guid ComponentGuid => new Guid("12cae02c-544d-4df8-970d-ec2c02b02f12");
    }
}
