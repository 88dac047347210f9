/*
 * Component that spreads a radio field over the elements of a meta-vector. Each element of the
 * MetaVector becomes its own Field_Radio around the same point, sharing one attenuation exponent,
 * span and charge, and all of them are collected into one GH_Field. When the attenuation input
 * yields nothing, the length of the meta-vector's Average() result is used as the exponent.
 */
using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel;
using Heteroptera.Kernel.FieldBasis;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Drawing;
using System;

namespace Heteroptera.Components.Vectors.B_Fields
{
    public class Radio_Field : Heteroptera_Component
    {
        public Radio_Field() : base("RadioF", "Create a Radio field out of  a meta-vector's' elements")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter
                ("Point", "P", "Location of point charge", GH_ParamAccess.item);

            pManager.AddParameter
                (new MetavectorParam (), Properties.Resources.gn_MetaV, "V", "Vector of point object", GH_ParamAccess.item);

            pManager.AddNumberParameter
                ("Attenuation", "A", "The number to the power of which the primary vector would be intensified. The higher value means more concentration.", GH_ParamAccess.item, 1);

            pManager.AddNumberParameter
                ("Span", "S", "The number, the product with the vector's length, defines the field's effective distance. ", GH_ParamAccess.item, 20);

            pManager.AddNumberParameter
                ("Charge", "C", "The number, the product of which, with the length of the vector, define the effective distance of the field. ", GH_ParamAccess.item, 1);


            pManager.HideParameter(0);
            pManager.HideParameter(1);

            // Only attenuation and span are marked optional; span and charge also carry defaults
            // of 20 and 1.
            pManager [2].Optional = true;
            pManager [3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", "Field due to point charge", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d point = Point3d.Unset;
            MetaVector vectors = null;
            // Span and charge keep these starting values only if GetData reads nothing; expo is
            // always replaced, either by the input or by the average's length.
            double expo = 0, span = 1, charge = 1;

            DA.GetData("Charge", ref charge);
            DA.GetData(Properties.Resources.gn_MetaV, ref vectors);
            DA.GetData ("Point", ref point);
            DA.GetData ("Span", ref span);

            // Fallback exponent: the length of the vector returned by the meta-vector's Average().
            if (!DA.GetData ("Attenuation", ref expo))
                expo = vectors.Average().Length;


            // Only the point and exponent are checked; span and charge go to the fields as read.
            if (!point.IsValid || !RhinoMath.IsValidDouble(expo)) 
                return;

            GH_Field field = new GH_Field();

            // One Field_Radio is added per element; an empty Elements collection gives a GH_Field
            // with no elements, which is still set on the output.
            foreach (var vector in vectors.Elements)
            {
                field.Elements.Add
                    (new Field_Radio(point, vector, expo, span, charge));
            }

            DA.SetData(0, field);
        }

        protected override Bitmap Icon => Properties.Resources.f_radio;
        public override Guid ComponentGuid => new Guid("770d763f-52a7-47a6-a744-e877402da146");
    }
}
