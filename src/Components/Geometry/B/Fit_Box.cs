using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Geometry.B
{
    /// <summary>
    /// Minimum-volume oriented bounding box fit.
    /// Candidate axes come from PCA, face normals, a best-fit plane and the world axes;
    /// for each, rotating calipers are run over the 2D convex hull of the projected points.
    /// </summary>
    public class Fit_Box : Heteroptera_Component
    {
        /// <summary>
        /// Initializes a new instance of the Fit_Box component - overrides for Grasshopper Component Context help.
        /// </summary>
        public Fit_Box() : base(
            "Fit Box",
            "Creates a smart minimum oriented bounding box fit to an input mesh (handles boxes, pipes, cylinders, etc.)")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh to fit", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBoxParameter("Box", "B", "Fit box", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Fit plane", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that will be automatically called by Grasshopper to solve the component.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh) || mesh == null) return;

            // Get mesh vertices
            Point3d[] pts = mesh.Vertices.ToPoint3dArray();
            // At least three vertices are needed. Fewer ends the solve without setting any output.
            if (pts == null || pts.Length < 3) return;

            var pc = new PointCloud(pts);

            // === COLLECT CANDIDATE ORIENTATION AXES ===
            // 1. Centroid
            Point3d centroid = pc.GetBoundingBox(false).Center;

            // 2. PCA Eigenvectors of the Point Cloud
            var candidateAxes = new List<Vector3d>();
            var pcaAxes = GetPCAEigenvectors(pts, centroid);
            candidateAxes.AddRange(pcaAxes);

            // 3. Mesh Face Normals (if available, highly effective for capped pipes/boxes)
            if (mesh.Faces.Count > 0)
            {
                // Normals are recomputed so the candidate axes match the current faces.
                mesh.FaceNormals.ComputeFaceNormals();
                foreach (var fn in mesh.FaceNormals)
                {
                    Vector3d v = new Vector3d(fn);
                    // Zero-length normals fail to unitize and are skipped.
                    if (v.Unitize()) candidateAxes.Add(v);
                }
            }

            // 4. Best-fit plane normal/x/y axes
            if (Plane.FitPlaneToPoints(pts, out Plane fitPlane) == PlaneFitResult.Success)
            {
                candidateAxes.Add(fitPlane.Normal);
                candidateAxes.Add(fitPlane.XAxis);
                candidateAxes.Add(fitPlane.YAxis);
            }

            // 5. World axes
            candidateAxes.Add(Vector3d.XAxis);
            candidateAxes.Add(Vector3d.YAxis);
            candidateAxes.Add(Vector3d.ZAxis);

            // Clean up axes and make unit vectors, removing duplicates
            var uniqueAxes = new List<Vector3d>();
            foreach (var rawAxis in candidateAxes)
            {
                Vector3d axis = rawAxis;
                if (axis.Unitize())
                {
                    bool isDup = false;
                    foreach (var existing in uniqueAxes)
                    {
                        // An axis parallel or antiparallel to one already kept is treated as the
                        // same orientation. 0.999 is roughly 2.6 degrees, and near-matches are
                        // dropped so fewer orientations are evaluated.
                        if (Math.Abs(existing * axis) > 0.999)
                        {
                            isDup = true;
                            break;
                        }
                    }
                    if (!isDup) uniqueAxes.Add(axis);
                }
            }

            // === EVALUATE EACH CANDIDATE ORIENTATION (rotating calipers) ===
            double minVolume = double.MaxValue;
            double minArea = double.MaxValue;
            Plane bestPlane = Plane.WorldXY;
            BoundingBox bestBbox = BoundingBox.Empty;

            foreach (var zAxis in uniqueAxes)
            {
                // Create working plane perpendicular to this orientation axis passing through centroid
                Plane wPlane = new Plane(centroid, zAxis);

                // Project all point cloud coordinates to wPlane 2D local bounds
                var projectedPts = new List<Point2d>(pts.Length);
                foreach (var pt in pts)
                {
                    var vec = pt - wPlane.Origin;
                    double x = vec * wPlane.XAxis;
                    double y = vec * wPlane.YAxis;
                    projectedPts.Add(new Point2d(x, y));
                }

                // Find native 2D convex hull
                var hull = GetConvexHull2D(projectedPts);
                // Hulls of fewer than two points have no edge to align to.
                if (hull.Count < 2) continue;

                // === ROTATING CALIPERS ALONG HULL SIDES ===
                // For each edge of the 2D hull, rotate plane alignment so that the edge aligns with the plane X axis
                for (int i = 0; i < hull.Count; i++)
                {
                    Point2d p0 = hull[i];
                    // The modulo wraps the last vertex back to the first, so the closing edge is
                    // also tried.
                    Point2d p1 = hull[(i + 1) % hull.Count];

                    Vector2d edge2D = p1 - p0;
                    // Edges of zero length, from repeated projected points, are skipped.
                    if (!edge2D.Unitize()) continue;

                    // Map back edge to 3D
                    Vector3d xAxis3D = (edge2D.X * wPlane.XAxis) + (edge2D.Y * wPlane.YAxis);
                    xAxis3D.Unitize();

                    Vector3d yAxis3D = Vector3d.CrossProduct(zAxis, xAxis3D);
                    yAxis3D.Unitize();

                    // Rotating calipers calibrate plane
                    Plane calPlane = new Plane(centroid, xAxis3D, yAxis3D);

                    // Compute bounding box in this calibrated plane's coordinates
                    BoundingBox calBbox = pc.GetBoundingBox(calPlane);
                    double vol = calBbox.Volume;
                    double area = calBbox.Area;
                    bool volTie = Math.Abs(vol - minVolume) <= RhinoMath.ZeroTolerance;

                    // When volumes tie, the smaller surface area wins. A strict comparison keeps the
                    // first orientation found when both tie.
                    if ((vol < minVolume && !volTie) || (volTie && area < minArea))
                    {
                        minVolume = vol;
                        minArea = area;
                        bestPlane = calPlane;
                        bestBbox = calBbox;
                    }
                }
            }

            // If no orientation was ever evaluated, bestBbox stays empty and the box is built from
            // that.
            Box fitBox = new Box(bestPlane, bestBbox);

            // Output box and plane
            DA.SetData(0, fitBox);
            DA.SetData(1, fitBox.Plane);
        }

        // === SELF-CONTAINED NATIVE MATH HELPERS ===

        /// <summary>
        /// Native 2D Convex Hull (Monotone Chain algorithm) of O(N log N).
        /// </summary>
        private static List<Point2d> GetConvexHull2D(List<Point2d> points)
        {
            var sorted = points.OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            // Three or fewer points are returned sorted but not reduced, in X then Y order.
            if (sorted.Count <= 3) return sorted;

            var lower = new List<Point2d>();
            foreach (var p in sorted)
            {
                // A cross product of zero or less drops the previous point, so collinear points
                // are removed and the hull runs counter-clockwise.
                while (lower.Count >= 2 && Cross2D(lower[lower.Count - 2], lower[lower.Count - 1], p) <= 0)
                    lower.RemoveAt(lower.Count - 1);
                lower.Add(p);
            }

            var upper = new List<Point2d>();
            for (int i = sorted.Count - 1; i >= 0; i--)
            {
                var p = sorted[i];
                while (upper.Count >= 2 && Cross2D(upper[upper.Count - 2], upper[upper.Count - 1], p) <= 0)
                    upper.RemoveAt(upper.Count - 1);
                upper.Add(p);
            }

            // The last point of each chain is the first of the other, so both are removed to avoid
            // duplicates.
            lower.RemoveAt(lower.Count - 1);
            upper.RemoveAt(upper.Count - 1);
            lower.AddRange(upper);

            return lower;
        }

        private static double Cross2D(Point2d o, Point2d a, Point2d b)
        {
            // Positive when o, a, b turn left (counter-clockwise), zero when collinear. For
            // example o=(0,0), a=(1,0), b=(0,1) gives 1.
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        /// <summary>
        /// Computes the 3 eigenvectors (Principal Components) of the point cloud.
        /// Uses the 3x3 Jacobi eigenvalue algorithm.
        /// </summary>
        private static List<Vector3d> GetPCAEigenvectors(Point3d[] pts, Point3d centroid)
        {
            double cxx = 0.0, cxy = 0.0, cxz = 0.0;
            double cyy = 0.0, cyz = 0.0, czz = 0.0;
            int n = pts.Length;
            if (n == 0) return new List<Vector3d>();

            foreach (var pt in pts)
            {
                double dx = pt.X - centroid.X;
                double dy = pt.Y - centroid.Y;
                double dz = pt.Z - centroid.Z;

                cxx += dx * dx;
                cxy += dx * dy;
                cxz += dx * dz;
                cyy += dy * dy;
                cyz += dy * dz;
                czz += dz * dz;
            }

            double[,] A = new double[3, 3] {
                { cxx / n, cxy / n, cxz / n },
                { cxy / n, cyy / n, cyz / n },
                { cxz / n, cyz / n, czz / n }
            };

            // Jacobi eigenvalue decomposition
            double[,] V = new double[3, 3] { { 1.0, 0.0, 0.0 }, { 0.0, 1.0, 0.0 }, { 0.0, 0.0, 1.0 } };

            for (int iter = 0; iter < 50; iter++)
            {
                // Find max off-diagonal element
                int p = 0, q = 1;
                double maxOff = Math.Abs(A[0, 1]);
                if (Math.Abs(A[0, 2]) > maxOff) { p = 0; q = 2; maxOff = Math.Abs(A[0, 2]); }
                if (Math.Abs(A[1, 2]) > maxOff) { p = 1; q = 2; maxOff = Math.Abs(A[1, 2]); }

                // Stops once every off-diagonal entry is near zero, so the diagonal of A holds the
                // eigenvalues and the columns of V the eigenvectors. At most 50 rotations are
                // applied.
                if (maxOff < 1e-12) break;

                double app = A[p, p], aqq = A[q, q], apq = A[p, q];
                // The largest off-diagonal entry (p, q) is zeroed by this rotation angle. Atan2
                // keeps the case app == aqq defined.
                double phi = 0.5 * Math.Atan2(2.0 * apq, aqq - app);
                double c = Math.Cos(phi);
                double s = Math.Sin(phi);

                // Update matrix A
                A[p, p] = c * c * app - 2.0 * s * c * apq + s * s * aqq;
                A[q, q] = s * s * app + 2.0 * s * c * apq + c * c * aqq;
                A[p, q] = 0.0;
                A[q, p] = 0.0;

                // With three indices, r is the one not chosen. For example p=0, q=2 gives r=1.
                int r = 3 - p - q;
                double arp = A[p, r];
                double arq = A[q, r];
                double new_arp = c * arp - s * arq;
                double new_arq = s * arp + c * arq;
                A[p, r] = new_arp;
                A[r, p] = new_arp;
                A[q, r] = new_arq;
                A[r, q] = new_arq;

                // Update eigenvector matrix V
                for (int k = 0; k < 3; k++)
                {
                    double vkp = V[k, p];
                    double vkq = V[k, q];
                    // V accumulates the rotations, so its columns stay orthonormal and give the
                    // eigenvectors. They come out in no particular order.
                    V[k, p] = c * vkp - s * vkq;
                    V[k, q] = s * vkp + c * vkq;
                }
            }

            // Extract eigenvector columns
            Vector3d v1 = new Vector3d(V[0, 0], V[1, 0], V[2, 0]);
            Vector3d v2 = new Vector3d(V[0, 1], V[1, 1], V[2, 1]);
            Vector3d v3 = new Vector3d(V[0, 2], V[1, 2], V[2, 2]);

            return new List<Vector3d> { v1, v2, v3 };
        }

        /// <summary>
        /// Provides the icon shown for this component in the User Interface.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.fitBox_m;

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3EA79867-3271-4A5C-9344-1A58CD223AAB");
    }
}
