/*
 * Turns each line into a Ray keyed by where the line's infinite extension crosses a circle that
 * encloses all the lines. A RayPack builds that circle from the lines' bounding box and shares one
 * Node2List, the Bank. Each crossing point is snapped to a Bank node within tol or appended, so
 * lines along the same direction and position share a node pair (A, B). Groups gathers rays with
 * equal pairs. Domain places each line segment as distances from its start node, and Intelab tests
 * whether two of these distance ranges overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Geometry;
using Heteroptera.Components.Maths.D;
using Rhino.Geometry;
using Line = Rhino.Geometry.Line;


namespace Heteroptera.Kernel.Assets
{
    public class Ray
    {
        public int parent = -1;
        public int index;
        public int grouping;
        public int A;
        public int B;
        public Interval Domain;
        public Tuple<int, int> Beak => new (A, B);

        public int child_Id;

        /// <summary>
        /// Reuses the index of the nearest Bank node found within the tol-based search. Otherwise
        /// the point is appended, and its tag is set to bank.Count first so it equals the point's
        /// new index.
        /// </summary>
        public static int nodeFinder (Node2 x, Node2List bank, double tol)
        {
            var sw = bank.NearestNodes (x.x, x.y, 1, double.MinValue, tol);
            if (sw.Count > 0) return sw[0];

            x.tag = bank.Count;
            bank.Append (x);
            return x.tag;
        }

        public override string ToString ()
        {
            return $"{parent}:{child_Id} [{grouping}] ";
        }
        #region Constructor
        /// <summary>
        /// The line is flattened to XY. Both circle crossings are snapped to Bank indices, and A is
        /// set to the smaller index, B to the larger. This way the same crossing pair gives the
        /// same Beak whichever way the line points.
        /// </summary>
        public Ray (int i, Circle2 c, Node2List bank, Line l, double tol)
        {
            var l2 = new Line2(l.FromX, l.FromY, l.ToX, l.ToY);
            double a = 0, b = 0, t1 = 0, t2 = 0;
            index = i;
            c.Intersect (l2, ref a, ref b, ref t1, ref t2);
            var aPT = c.PointAt (t1);
            var bPT = c.PointAt (t2);
            var aId = nodeFinder (aPT, bank, tol);
            var bId = nodeFinder (bPT, bank, tol);

            Node2 start;
            if (aId < bId)
            {
                A = aId;
                B = bId;
                start = aPT;
            }
            else
            {
                A = bId;
                B = aId;
                start = bPT;
            }

            // Each endpoint is measured from the crossing point with the lower index. For example,
            // ends 3 and 7 away give [3, 7], and MakeIncreasing also turns 7..3 into [3, 7].
            Domain = new Interval (start.Distance (l2.Ax, l2.Ay), start.Distance (l2.Bx, l2.By));
            Domain.MakeIncreasing ();
        }

        #endregion
        #region ifc
        /// <summary>
        /// 判断是否有交集包含零区间
        /// </summary>    

        public bool Intelab (Ray ray)
        {
            // True when either interval contains the other's start, which is overlap or touching.
            // [3, 7] and [5, 9] give true because 5 lies in [3, 7]; [3, 4] and [5, 9] give false.
            // Distances compare directly only between rays measured from the same node A, as
            // within one group.
            return Domain.IncludesParameter (ray.Domain.T0) ||
                ray.Domain.IncludesParameter (Domain.T0);

        }

        /// <summary>
        /// True only when Interval_Connection classifies the two domains, with tol, as Overlaped.
        /// </summary>
        public bool Intelab (Ray ray, double tol) =>
            Interval_Connection.ComputeIntervalConnectivity (Domain, ray.Domain, tol).connection
            is Interval_Connection.IntervalConnectivity.IntervalConnectionType.Overlaped;



        #endregion

    }

    /// <summary>
    /// Holds the rays for one set of lines together with the circle and node list they were snapped
    /// to, so later rays reuse the earlier nodes.
    /// </summary>
    public class RayPack: List<Ray>
    {
        #region field
        public Circle2 Universe;
        public Node2List Bank;
        #endregion
        #region 分组 同向
        public List<List<Ray>> Groups
        {
            get
            {
                // Rays with equal (A, B) pairs, meaning their lines meet the circle at the same
                // two snapped nodes, fall into one group.
                var A = this
                    .GroupBy(i => i.Beak)
                    .ToList();

                var C = A.ToDictionary(i => i.Key, i => i.ToList());

                // Writes each group's position j into every member's grouping field, so reading
                // Groups also changes the rays.
                for (int j = 0; j < A.Count; j++)
                     A[j].ForEach(i => i.grouping = j);

                return C.Values.ToList();
            }
        }
        #endregion
        public RayPack(List<Line> lines, double tol)
        {
            {
                var bb = BoundingBox.Empty;
                lines.ForEach(i => bb.Union(i.BoundingBox));
                Point3d center = bb.Center;
                Bank = new Node2List();

                // The circle is centred on the box centre with half the box diagonal as radius.
                // Every endpoint's XY position therefore lies within it, and each line's extension
                // crosses it.
                var radius = bb.Diagonal.Length / 2;
                Universe = new Circle2(new Node2(center.X, center.Y), radius);
            }

            // Rays are created in input order, so a ray's index equals its line's position in
            // lines and Bank nodes fill in that order.
            for (int i = 0; i < lines.Count; i++)
                Add(new Ray(i, Universe, Bank, lines[i], tol));
        }


    }
}
