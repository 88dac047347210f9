/*
 * Builds a plane at a line's start point, with the line as the axis chosen by the Axis input: X, Y
 * or Z, or one of their negatives. A second direction perpendicular to the line is derived from a
 * world axis to fix the plane's rotation.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Heteroptera.Properties;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    public class Plane_By_Line : Heteroptera_Component
    {

        string[] Names = { "X", "Y", "Z", "-X", "-Y", "-Z" };

        public Plane_By_Line() : base("LinePlane", "Creates a plane by its corresponding line") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Line as axis", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Axis", "A", "The axis that the line is assumed to represent.", GH_ParamAccess.item, 0);
            var mode_param = pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer;
            for (int i = 0; i < 6; i++)
            {
                mode_param.AddNamedValue(Names[i], i);
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PlaneParam("Plane", "P", "Result Plane");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var line = new Line();
            DA.GetData(0, ref line);
            int mode = 0;
            DA.GetData(1, ref mode);
            // Values above 5 return with no output; the named values cover only 0 to 5.
            if (mode > 5) return;
            Message = Names[mode];
            Vector3d y = line.To - line.From;
            // A vertical line gives a zero cross product with world Z, so world X is used in its
            // place for that case.
            Vector3d z = Vector3d.CrossProduct(Vector3d.ZAxis,y);
            if (z.IsTiny()) z = Vector3d.CrossProduct(Vector3d.XAxis, y);
            var p = new Plane();
            // For example, a line from (0,0,0) to (1,0,0) gives y (1,0,0) and z (0,1,0). Mode 0
            // then yields world XY, and mode 1 yields X (0,-1,0) and Y (1,0,0), whose normal is
            // still +Z. Modes 2 and 5 pass only a normal, so the Plane constructor picks the
            // in-plane axes.
            switch (mode)
            {
                case 0: p = new Plane(line.From, y, z); break;
                case 1: p = new Plane(line.From, -z, y); break;
                case 2: p = new Plane(line.From, y); break;
                case 3: p = new Plane(line.From, -y, -z); break;
                case 4: p = new Plane(line.From, z, -y); break;
                case 5: p = new Plane(line.From, -y); break;
            }
            DA.SetData(0, p);
        }
        protected override Bitmap Icon => Resources.LinePlane;
        public override Guid ComponentGuid => new Guid("64c15bf2-be0a-43b6-9798-b8e32a335d13");
    }
}
