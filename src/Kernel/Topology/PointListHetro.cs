/*
 * A point list that merges near-duplicates: each query returns the index of an existing point
 * within tolerance, or appends the point.
 */
using System;
using Rhino.Geometry;
using Rhino.Collections;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
namespace Heteroptera.Kernel.Topology
{
    public class PointListHetro : Point3dList
    {
        double Tolerance;
        public PointListHetro(double tolerance)
        {
            this.Tolerance = tolerance;
        }
        public int Index(Point3d p)
        {
            // On an empty list this gives -1, so the point is appended at index 0.
            int idx = this.ClosestIndex(p);
            if (idx != -1)
            {
                // The test is inclusive: with tolerance 0.01, a stored point exactly 0.01 away is
                // reused.
                if (this[idx].DistanceTo(p) <= Tolerance)
                {
                    return idx;
                }
            }
            this.Add(p);
            return this.Count - 1;
        }
    }
}
