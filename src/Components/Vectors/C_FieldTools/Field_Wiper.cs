/*
 * Builds a field that weakens a base field near a set of geometric elements. Each element becomes
 * a trap field element with its own effective distance and charge. These are gathered into a
 * separate wiper field, and the output field holds one kernel wiper element that pairs the base
 * field with that wiper field. Missing distances and charges are filled with defaults so every
 * element has a value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.FieldBasis;
using Heteroptera.Properties;

namespace Heteroptera.Components.Vectors.C_FieldTools
{
    public class Field_Wiper : Heteroptera_Component
    {
        public Field_Wiper() : base("FWiper", "Locally wipe out a field using a geometric element as an attractor.\n " +
                                              "It either weakens or enervates the tensors nearby to the given geometric object.") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {   
            pManager.AddFieldParameter("Field", "F", "Base-Field, which would be wiped locally.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Element", "E", "A list comprising elements of type: [Point, Plane, Curve, Surface or Mesh] as the wiper set ", GH_ParamAccess.list);
            pManager.AddNumberParameter("Distance", "D", "Effective Distance for each element", GH_ParamAccess.list);
            pManager.AddNumberParameter("Charge", "C", "List of charging values", GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_FieldParam("Field", "F", Resources.dsf_fieldResult, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var Fi = new GH_Field();
            var Fw = new GH_Field();
            var Fo = new GH_Field();

            var geo = new List<IGH_Goo>();
            var dists = new List<double>();
            var charges = new List<double>();
            
            DA.GetData(0, ref Fi);
            DA.GetDataList(1, geo);
            DA.GetDataList(2, dists);
            DA.GetDataList(3, charges);

            var n = geo.Count;

            // Shorter lists are padded: with three elements and distances [5], the distances
            // become [5, 10, 10]; charges pad with 1, and values beyond the element count are
            // ignored because lookup is by element index.
            while (dists.Count < n){
                dists.Add(10);
            }
            while (charges.Count < n){
                charges.Add(1);
            }

            // Select's index overload pairs each element with the distance and charge at the same
            // position.
            Fw.Elements.AddRange(
                geo.Select((e, i) => 
                        GeoToF(e,dists[i],charges[i])
                    )
            );

            // Fully qualified because this component class is itself named Field_Wiper.
            Fo.Elements.Add(new global::Heteroptera.Kernel.FieldBasis.Field_Wiper() { BaseField = Fi, WiperField = Fw });

            DA.SetData(0,Fo);
        }

        /// <summary>
        /// Maps one element to the matching trap element by the goo's type name; unsupported types
        /// report an error and give null.
        /// </summary>
        private GH_FieldElement GeoToF(IGH_Goo q, double distance, double charge)
        {
            switch(q.TypeName){
                case "Point":
                    return new Field_Trap_Point(){ Distance = distance, Charge = charge, Constrain = (q as GH_Point).Value};
                case "Plane":
                    return new Field_Trap_Plan(){ Distance = distance, Charge = charge, Constrain = (q as GH_Plane).Value };
                case "Curve":
                case "Line":
                case "Circle":
                case "Arc":
                case "Rectangle":
                    // Line, circle, arc and rectangle goo are cast to a general curve through
                    // GH_Curve, so one curve trap handles them all.
                    var crv = new GH_Curve();
                    crv.CastFrom(q);
                    return new Field_Trap_Curve(){ Distance = distance, Charge = charge, Constrain = crv.Value};
                case "Surface":
                    // Only the first face of the surface is used, as a NURBS surface.
                    return new Field_Trap_Surface() { Distance = distance, Charge = charge, Constrain = (q as GH_Surface).Value.Faces[0].ToNurbsSurface() };
                case "Mesh":
                    return new Field_Trap_Mesh() { Distance = distance, Charge = charge, Constrain = (q as GH_Mesh).Value};
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Implement a correct object(Plane, Surface or Mesh) asthe trap. ");
                    return null;
            }
        }

        protected override Bitmap Icon => Resources.f_pump;

        public override Guid ComponentGuid => new Guid("0ecca535-04d6-47d0-a00f-6b6cd2db111c");
    }
}
