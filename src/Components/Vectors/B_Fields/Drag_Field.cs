/*
 * Component that turns one line into a drag field. The line's start point gives the location and
 * its direction vector gives the field vector. When no radius is read, the line's length becomes
 * the distance, so a 20-unit line with no radius gives a distance of 20. The resulting Field_Drag
 * is output inside a GH_Field holding only that element.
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
    public class Drag_Field : Heteroptera_Component
    {
        public Drag_Field() : base("DragF", "Create a drag field, 'Drag Field' represents the Gaussian effect of a single vector in an area with a certain distance.")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Location and Direction of DragField", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", "R", "Radius of the point object", GH_ParamAccess.item, 20);

            pManager.HideParameter(0);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", "Field due to point charge", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Line line = Line.Unset;
            Point3d point;
            double distance = 0;


            // Without a line there is no location or direction, so the solve ends with no output.
            if (!DA.GetData(0, ref line))
                { return; }

            point = line.From;
            var vector = line.Direction;

            // Fallback distance is the length of the line's direction vector, which equals the
            // line length.
            if (!DA.GetData(1, ref distance))
                distance = vector.Length;

            // IsValidDouble rejects NaN, infinities and Rhino's unset value, so a degenerate point
            // or radius stops the solve before any field is built.
            if (!point.IsValid || !RhinoMath.IsValidDouble(distance)) return;

            var newField = new Field_Drag(point, vector, distance);
            GH_Field field = new GH_Field();
            field.Elements.Add(newField);
            DA.SetData(0, field);
        }

        protected override Bitmap Icon => Properties.Resources.f_drag;
        public override Guid ComponentGuid => new Guid("78deecaa-a5c1-43db-b5ce-802392f25416");
    }
}
