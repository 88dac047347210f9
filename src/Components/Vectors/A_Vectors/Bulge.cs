/*
 * Pushes a plane away from a set of source points and outputs both the moved plane and the push
 * vector. SolveInstance first reads the constrain mode and the Project flag and uses them to
 * assign three delegates: ApplyForce reduces a force to one plane axis, Builder picks the force
 * calculation, and GetPlane moves the plane. It then reads the plane, sources and strengths, runs
 * Builder and passes its vector to GetPlane. The axis variants of Builder call ApplyForce, so
 * ApplyForce must be assigned before Builder runs.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Plane = Rhino.Geometry.Plane;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    public class Bulge : Heteroptera_Component
    {
        int mode;

        public override Guid ComponentGuid => new Guid("65deb735-6b3d-40f0-b0dc-f31e38c9ae3b");
        protected override Bitmap Icon => Resources.Jelum;
        /// <summary>
        /// Each index is the integer value of the Constrain input, so Builder's switch cases and
        /// the Message text depend on this order.
        /// </summary>
        string[] Mode_Names = { "No Constrain", "Planar (XY)", "Normal (Z)", "X", "Y" };
        Func<Plane, Vector3d, Plane> GetPlane;
        Func<Plane, IEnumerable<Point3d>, IEnumerable<double>, Vector3d> Builder;
        Func<Vector3d, Vector3d, Vector3d> ApplyForce;

        public Bulge() : base(
            "Bulge", // Name
            "Bulge set of points by some Bulger points\n" + // Description
            "Transforming Vectors are generated in 3-dimensional space by default, but Right-click to choose [Planar] mode if you desire to calculate it along the given plane.")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "A set of Base-Planes or Particles to create tensors from", GH_ParamAccess.item);
            pManager.AddPointParameter("Source", "S", "Bulging attractor points used as 'Daemon'", GH_ParamAccess.list);
            pManager.AddNumberParameter("Strength", "S", "The force to move", GH_ParamAccess.list, 0.8);
            pManager.AddIntegerParameter("Constrain", "C", "Constrain Mode", GH_ParamAccess.item, 0);

            // This runs before Project is added, so index 3 is the Constrain input.
            var mode_param = pManager[3] as Param_Integer;
            pManager.AddBooleanParameter("Project", "P", "Apply the dot-product coefficient in constraint mode for the result vectors", GH_ParamAccess.item, true);
            for (int i = 0; i < Mode_Names.Length; i++)
            {
                mode_param.AddNamedValue(Mode_Names[i], i);
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PlaneParam("Result Plane", "P", "Result Plane");
            pManager.Register_VectorParam("Vector", "V", "Translating vectors");
        }

        /// <summary>
        /// Each source pushes the origin away from itself with magnitude strength / distance, since
        /// v / (|v|² / s) = v·s/|v|². For example, origin (0,0,0), source (2,0,0) and s 0.8 give
        /// (-2,0,0)/5 = (-0.4,0,0). Zip stops at the shorter list, and the seedless Aggregate needs
        /// at least one pair.
        /// </summary>
        Vector3d GetForce(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss) => targets.Zip(ss, (t, s) => {
            var v = p.Origin - t;
            v /= v.SquareLength / s;
            return v;
        }).Aggregate((a, b) => a + b);

        /// <summary>
        /// Removes the component along the plane normal, leaving the in-plane part.
        /// </summary>
        Vector3d ProjectedCalculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss) => Project(GetForce(p, targets, ss), p);
        Vector3d Aligned_Normal_Calculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss) => ApplyForce(GetForce(p, targets, ss), p.Normal);
        Vector3d Aligned_X_Calculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss) => ApplyForce(GetForce(p, targets, ss), p.XAxis);
        Vector3d Aligned_Y_Calculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss) => ApplyForce(GetForce(p, targets, ss), p.YAxis);

        /// <summary>
        /// Keeps the full force length but takes the axis direction, so f (3,4,0) on X gives
        /// (5,0,0).
        /// </summary>
        Vector3d NonProject(Vector3d f, Vector3d b) => f.Length * b;
        /// <summary>
        /// f * b is the dot product, so this gives the signed component along the axis, so f
        /// (3,4,0) on X gives (3,0,0).
        /// </summary>
        Vector3d DoProject(Vector3d f, Vector3d b) => f * b * b;

        Vector3d Project(Vector3d v, Plane p)
        {
            v.Transform(Transform.PlanarProjection(p));
            return v;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DA.GetData(3, ref mode);
            var project = true;
            DA.GetData(4, ref project);

            ApplyForce = project ? new Func<Vector3d, Vector3d, Vector3d>(DoProject) : NonProject;
            Message = Mode_Names[mode] + (project ? "" : " +");
            // In mode 0 the plane is turned about its origin so its normal follows the force, then
            // moved by it; the other modes translate the plane and keep its axes.
            GetPlane = mode == 0 ?
                new Func<Plane, Vector3d, Plane>((p, v) =>
                {
                    p.Transform(Transform.Rotation(p.Normal, v, p.Origin));
                    p.Origin += v;
                    return p;
                }) :
                new Func<Plane, Vector3d, Plane>((p, v) => new Plane(p.Origin + v, p.XAxis, p.YAxis));

            Builder = mode switch
            {
                0 => GetForce,
                2 => Aligned_Normal_Calculate,
                3 => Aligned_X_Calculate,
                4 => Aligned_Y_Calculate,
                _ => ProjectedCalculate,
            };
            List<double> ss = new List<double>();
            Plane p = new Plane();
            var targets = new List<Point3d>();
            DA.GetData(0, ref p);
            DA.GetDataList(1, targets);
            // Strengths are padded with the last value until there is one per source, so a single
            // 0.8 serves every source.
            DA.GetDataList(2, ss);
            while (ss.Count < targets.Count) ss.Add(ss.Last());
            var force = Builder(p, targets, ss);
            DA.SetData(0, GetPlane(p, force));
            DA.SetData(1, force);
        }
    }
}
