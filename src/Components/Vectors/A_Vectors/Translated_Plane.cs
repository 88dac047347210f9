/*
 * Moves a plane along its own X, Y and Z axes by three optional amounts and outputs the moved
 * plane.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    public class Translated_Plane : Heteroptera_Component
    {
        public Translated_Plane() : base("TransPlane", "Move a plane along its axes") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Plane to move", GH_ParamAccess.item);
            pManager.AddNumberParameter("X Amount", "X", "Amount of transpose along the plane's X axis", GH_ParamAccess.item);
            pManager.AddNumberParameter("Y Amount", "Y", "Amount of transpose along the plane's Y axis", GH_ParamAccess.item);
            pManager.AddNumberParameter("Z Amount", "Z", "Amount of transpose along the plane's Z axis", GH_ParamAccess.item);
            // Inputs 1 to 3 are optional, and an unset amount keeps its initial 0, so the plane
            // does not move along that axis.
            for (int i = 1; i <= 3; i++) pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_PlaneParam("Plane", "P", "The result plane", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Plane pl = new Rhino.Geometry.Plane();

            double a = 0, b = a, c = a;

            DA.GetData(0, ref pl);
            // The letters run backwards: c holds X, b holds Y and a holds Z.
            DA.GetData(1, ref c);
            DA.GetData(2, ref b);
            DA.GetData(3, ref a);

            // The offset is built from the plane's own axes. For the world XY plane, X 2 and Z 1
            // move the origin to (2,0,1), while a rotated plane moves along its rotated axes.
            pl.Translate(c * pl.XAxis + b * pl.YAxis + a * pl.ZAxis);

            DA.SetData(0, pl);
        }

        protected override Bitmap Icon => Properties.Resources.g_TransPLane;

        public override Guid ComponentGuid => new Guid("85d12ba8-002b-43c1-9e7a-496d43d3126d");
    }
}
