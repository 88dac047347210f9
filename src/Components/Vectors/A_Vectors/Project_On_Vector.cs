/*
 * Projects an input vector onto a direction and outputs the projection, plus a copy that is set to
 * zero when the projection points against the direction. SolveInstance unitizes the direction and
 * takes the dot product as the signed length. It can reshape that length by the cosine raised to
 * the optional third input, then scales the unit direction by the result.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    public class Project_On_Vector : Heteroptera_Component
    {
        public Project_On_Vector() : base("PVector", "Project a vector on another vector(direction).") { }

        protected override Bitmap Icon => Heteroptera.Properties.Resources.VectorProject;

        public override Guid ComponentGuid => new Guid("8ab763f7-6c05-41da-a8ec-a34c2df68e69");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "The vector would be projected on a direction vector", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "D", "The vector on which the other vector would be projected", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius (Optional)", "P", "Optional Exponential Factor", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Result Vector", GH_ParamAccess.item);
            pManager.AddVectorParameter("Vector", "P", "Positive Result Vector", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Vector3d direction = new Rhino.Geometry.Vector3d();
            Rhino.Geometry.Vector3d vector = new Rhino.Geometry.Vector3d();

            DA.GetData(0, ref vector);
            double radius = 0;
            DA.GetData(1, ref direction);
            // Unitizing makes the dot product below the signed projection length, so it no longer
            // depends on how long the direction vector is.
            direction.Unitize();

            double dot = direction * vector;

            // Because direction is now unit length, size is the cosine of the angle between the
            // two vectors.
            double size = dot / vector.Length;

            // The factor size^(radius+1)/size equals size^radius. Example: direction (1,0,0) and
            // vector (1,1,0) give dot 1 and size about 0.707, and radius 2 turns dot into 0.5. A
            // zero vector makes size NaN, so this step is skipped.
            if (DA.GetData(2, ref radius) && radius > 0 && size > 0) dot *= Math.Pow(size, radius + 1) / size;

            Rhino.Geometry.Vector3d vectorOut = dot * direction;
            Rhino.Geometry.Vector3d vectorPOut = dot > 0 ? vectorOut : Rhino.Geometry.Vector3d.Zero;
            DA.SetData(0, vectorOut);
            DA.SetData(1, vectorPOut);
        }
    }
}
