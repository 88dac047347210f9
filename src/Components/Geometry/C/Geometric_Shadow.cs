/*
 * Projects the visible edges of a set of objects, as seen from an emitter point, onto a screen
 * plane, and splits the result into silhouette curves and other visible curves. Work is done only
 * while the lock button's Activate flag is set. Hidden-line removal runs through a perspective
 * viewport at the emitter aimed at the objects' bounding-box center; each visible segment is
 * brought back to world space, pushed out from the emitter, extruded back to it, and the resulting
 * cone is cut by the screen. The grouped curves stay in Shadow between solutions, so with Activate
 * off the last result is output again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.Geometry.Intersect;
using Heteroptera.Kernel.UI;
using Grasshopper.Kernel.Types;

namespace Heteroptera.Components.Geometry.C
{
    public class Geometric_Shadow : GH_Component_With_LockButton
    {
        public Geometric_Shadow()
          : base("Shadow", "Create a 2d drawing on a plane out of a set of objects", "Compute!", "put it into interactive computation mode")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Emitter", "E", "Emitter Location", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Objects", "G", "Objects to make projections out of", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Screen", "S", "Screen plane", GH_ParamAccess.item, Plane.WorldXY);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Shadow Boundary", "B", "Projected curves", GH_ParamAccess.list);
            pManager.AddCurveParameter("Visible Curves", "V", "Visible curves", GH_ParamAccess.list);
        }

        /// <summary>
        /// Pairs a curve with its silhouette flag so the flag survives the projection steps.
        /// </summary>
        private class Seg
        {
            public Curve Curve;
            public bool Silhuette;
            public Seg(Curve curve, bool silhuette)
            {
                Curve = curve;
                Silhuette = silhuette;
            }
        }
        #region definitions
        /// <summary>
        /// Keyed by the silhouette flag: true holds shadow boundary curves, and false holds the
        /// other visible curves.
        /// </summary>
        public Dictionary<bool, List<Curve>> Shadow { get; set; } = new Dictionary<bool, List<Curve>>();
        #endregion
        #region shadow
        Point3d center = Point3d.Unset;

        #endregion
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var camera = Point3d.Unset;
            var Screen = Plane.Unset;
            List<GH_GeometricGooWrapper> K = new List<GH_GeometricGooWrapper>();
            DA.GetData(0, ref camera);
            if (Activate)
            {
                if (!DA.GetDataList(1, K)) return;
                if (!DA.GetData(2, ref Screen)) return;

                // DistanceTo is signed, hence the absolute value; with a tolerance of 0.01, an
                // emitter within 1 unit of the screen is rejected.
                if (Math.Abs(Screen.DistanceTo(camera)) < GH_Component.DocumentTolerance() * 100)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Camera point must not be close to the screen !!!");
                    return;
                }

                var projection = new HiddenLineDrawingParameters();
                K.ForEach(i =>
                {
                    GeometryBase g = null;
                    i.CastTo(ref g);
                    projection.AddGeometry(g, null);
                }
                );

                var ViewPort = new ViewportInfo { IsPerspectiveProjection = true };
                var bb = BoundingBox.Empty;

                // The lambda captures bb, so each Union grows the one shared box until it covers
                // all objects.
                K.ForEach(i => bb.Union(i.Boundingbox));
                center = bb.Center;

                ViewPort.SetCameraLocation(camera);
                ViewPort.SetCameraDirection(center - camera);
                projection.SetViewport(ViewPort);
                projection.Flatten = false;

                HiddenLineDrawing hlDrawing = HiddenLineDrawing.Compute(projection, true);
                // Hidden-line segments come out in the drawing's own space; the inverse of
                // WorldToHiddenLine brings them back to world coordinates before they are
                // projected.
                hlDrawing.WorldToHiddenLine.TryGetInverse(out Transform xx);

                var segments = hlDrawing.Segments.Where(i => i.SegmentVisibility == HiddenLineDrawingSegment.Visibility.Visible)
                  .Select(i => {
                  var c = i.CurveGeometry.ToNurbsCurve();
                  c.Transform(xx);
                  return new Seg(c, i.IsSceneSilhouette);
                  }).ToList();
                double tol = GH_Component.DocumentTolerance();
                // Scaling about the emitter by 100 moves each curve 100 times farther out, so the
                // surface extruded back to the emitter still reaches a screen lying behind the
                // objects: a curve 5 units away ends up 500 units away.
                Transform scale = Transform.Scale(camera, 100);

                var subXX = segments.SelectMany(i => {
                    i.Curve.Transform(scale);
                    // Extruding to a point gives a cone from the curve to the emitter; the screen
                    // cuts it along the curve's central projection, possibly in several pieces,
                    // and each piece keeps the parent's flag.
                    Intersection.BrepPlane(Surface.CreateExtrusionToPoint(i.Curve, camera)
                    .ToBrep(), Screen, tol, out Curve[] crvs, out Point3d[] pts);
                    return crvs.Select(c => new Seg(c, i.Silhuette)).ToList();
                    }).ToList();

                Shadow = subXX.GroupBy(i => i.Silhuette)
                    .ToDictionary(i => i.Key, i => i.Select(a => a.Curve).ToList());
            }
            // A key is absent when no segment of that kind was found, and the matching output is
            // then left unset.
            if (Shadow.ContainsKey(true))
                DA.SetDataList(0, Shadow[true]);
            if (Shadow.ContainsKey(false))
                DA.SetDataList(1, Shadow[false]);            
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.Projector;
        public override Guid ComponentGuid { get; } = new Guid("A9135EB6-4641-4A0E-935F-E3ACB2AC805C");
    }

}
