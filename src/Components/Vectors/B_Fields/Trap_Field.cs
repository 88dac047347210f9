/*
 * Component that builds a trap field around a geometric element. The element's Grasshopper type
 * name picks which Field_Trap variant is created; each receives the space range through its
 * constructor and the effective distance, charge and constraining geometry through properties.
 * Rejected numeric combinations skip element handling but still set an empty GH_Field, while an
 * unrecognised element type returns with a suggestion message and no output.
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
    public class Trap_Field : Heteroptera_Component
    {
        public Trap_Field() : base ("TrapF", "Create 'Trap Field' by a Point, Curve, Plane, Surface, or a mesh. A trap field is a Gaussian attractor point with an additional 'Range' feature which expresses the distance near the element within which the tensors would be decaying.") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "E", "A Plane, Curve, Surface, or mesh as a trap object", GH_ParamAccess.item); 
            pManager.AddNumberParameter("Effective-Distance", "D", "Effective distance within which the force would be active", GH_ParamAccess.item, 10);
            // Space-Range defaults to 0.5 and must stay below Effective-Distance, which defaults
            // to 10, for an element to be built.
            pManager.AddNumberParameter ("Space-Range", "S", "The territory distance within which the gravity force would be eased.", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Charge", "C", "Field Charge", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", Properties.Resources.dsf_fieldResult, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Created first so that the jump to SETDATA has a field to output even when no element
            // is added.
            GH_Field field = new GH_Field();
             
            // With a starting charge of 0, an unread charge is caught by the guard below, which
            // rejects zero.
            double distance = 0, charge = 0, range = 0;

            DA.GetData("Space-Range", ref range);
            DA.GetData("Charge", ref charge);
            DA.GetData("Effective-Distance", ref distance);

            // A negative range, a zero charge, or a distance not greater than the range sends an
            // empty field to the output; distance 10 with range 0.5 passes, distance 0.5 with
            // range 0.5 does not.
            if (range < 0
                || charge == 0
                || distance <= range) 
                goto SETDATA;

            IGH_Goo goo = null;
            DA.GetData(0, ref goo);

            // Dispatch is on the goo's TypeName string, so each case label must equal the name the
            // wrapped Grasshopper type reports.
            switch (goo.TypeName)
            {
                case "Point":
                    field.Elements.Add 
                        (new Field_Trap_Point (range) { Distance = distance, Charge = charge, Constrain = ((GH_Point)goo).Value });
                    break;
                case "Plane":
                    field.Elements.Add(new Field_Trap_Plan(range) { Distance = distance, Charge = charge, Constrain = ((GH_Plane)goo).Value });
                    break;
                // Line, circle, arc and rectangle goo are converted to a curve through
                // GH_Curve.CastFrom, so all of them use the curve trap.
                case "Curve" or "Line" or "Circle" or "Arc" or "Rectangle":
                    GH_Curve GHcurve = new GH_Curve();
                    GHcurve.CastFrom(goo);
                    field.Elements.Add(new Field_Trap_Curve(range) { Distance = distance, Charge = charge, Constrain = GHcurve.Value });
                    break;
                case "Surface":
                    // GH_Surface wraps a Brep; its first face is converted to a NURBS surface, so
                    // only that face constrains the trap.
                    field.Elements.Add(new Field_Trap_Surface(range) { Distance = distance, Charge = charge, Constrain = ((Surface)((GH_Surface)goo).Value.Faces[0]).ToNurbsSurface() });
                    break;
                case "Mesh":
                    field.Elements.Add(new Field_Trap_Mesh(range) { Distance = distance, Charge = charge, Constrain = ((GH_Mesh)goo).Value });
                    break;
                default:
                    // An unrecognised type returns before SETDATA, so unlike the guard path the
                    // output is not set at all.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Suggestion, "Implement a correct object(Plane, Surface or Mesh) as" +
                        "the trap. ");
                    return;
            }
            // Reached by the guard's goto or after a matched case has added its element.
            SETDATA:

            DA.SetData (0, field);
        }

        protected override Bitmap Icon => Properties.Resources.f_Trap_b;

        public override Guid ComponentGuid => new Guid("8c4e5ed3-b0f6-463e-bc07-98ccbdcd74c4");
    }
}
