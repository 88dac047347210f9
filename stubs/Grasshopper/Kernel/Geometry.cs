// Stand-in for Grasshopper's planar geometry helpers: nodes, node lists, lines and circles in two
// dimensions, and the Delaunay connectivity of nodes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel.Geometry
{
    public class Node2
    {
        public double x;
        public double y;
        public int tag;

        public Node2(double x, double y) { this.x = x; this.y = y; }

        public double Distance(double px, double py) => Math.Sqrt((x - px) * (x - px) + (y - py) * (y - py));
    }

    /// <summary>A list of planar nodes that answers nearest-node queries.</summary>
    public class Node2List : List<Node2>
    {
        public Node2List() { }
        public Node2List(IEnumerable<Rhino.Geometry.Point3d> points) : base(points.Select(p => new Node2(p.X, p.Y))) { }

        public void Append(Node2 node) => Add(node);

        /// <summary>The indices of up to n nodes within minDistance..maxDistance of (x, y), nearest first.</summary>
        public List<int> NearestNodes(double x, double y, int n, double minDistance, double maxDistance) =>
            Enumerable.Range(0, Count).Select(i => new { i, d = this[i].Distance(x, y) })
                .Where(a => a.d >= minDistance && a.d <= maxDistance).OrderBy(a => a.d).Take(n).Select(a => a.i).ToList();
    }

    public class Node3
    {
        public double x, y, z;
        public Node3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public double Distance(Node3 other) => Math.Sqrt((x - other.x) * (x - other.x) + (y - other.y) * (y - other.y) + (z - other.z) * (z - other.z));
    }

    public class Node3List : List<Node3>
    {
        public Node3List(IEnumerable<Rhino.Geometry.Point3d> points) : base(points.Select(p => new Node3(p.X, p.Y, p.Z))) { }

        /// <summary>A search structure over the nodes; this one compares every node, so its settings change nothing.</summary>
        public Node3Tree CreateTree(double tolerance, bool balance, int group) => new Node3Tree(this);
    }

    public class Node3Tree
    {
        private readonly Node3List _nodes;
        internal Node3Tree(Node3List nodes) { _nodes = nodes; }

        /// <summary>Fills the query's list with up to its count of nodes, nearest first, from its first index on, within its distances.</summary>
        public void SolveProximity(Node3Proximity query)
        {
            query.IndexList.Clear();
            query.IndexList.AddRange(Enumerable.Range(query.Index, Math.Max(0, _nodes.Count - query.Index))
                .Select(i => new { i, d = _nodes[i].Distance(query.Node) })
                .Where(a => a.d >= query.MinDistance && a.d <= query.MaxDistance)
                .OrderBy(a => a.d).Take(query.Group).Select(a => a.i));
        }
    }

    /// <summary>A nearest-nodes query: the node, the first index searched, how many to find and the distance range.</summary>
    public class Node3Proximity
    {
        public Node3Proximity(Node3 node, int index, int group, double minDistance, double maxDistance)
        {
            Node = node; Index = index; Group = group; MinDistance = minDistance; MaxDistance = maxDistance;
        }

        public Node3 Node { get; }
        public int Index { get; }
        public int Group { get; }
        public double MinDistance { get; }
        public double MaxDistance { get; }
        public List<int> IndexList { get; } = new List<int>();
    }

    public class Line2
    {
        public double Ax, Ay, Bx, By;

        public Line2(double ax, double ay, double bx, double by) { Ax = ax; Ay = ay; Bx = bx; By = by; }
    }

    public class Circle2
    {
        public Circle2(Node2 center, double radius) { Center = center; Radius = radius; }
        public Node2 Center { get; }
        public double Radius { get; }

        /// <summary>The point at an angle, in radians from the x direction.</summary>
        public Node2 PointAt(double angle) => new Node2(Center.x + Radius * Math.Cos(angle), Center.y + Radius * Math.Sin(angle));

        /// <summary>
        /// Intersects the circle with the infinite line: the line parameters t0 &lt;= t1 of the two
        /// crossings (0 at the line's start, 1 at its end) and the circle's angles a0 and a1 there;
        /// false when the line misses the circle.
        /// </summary>
        public bool Intersect(Line2 line, ref double t0, ref double t1, ref double a0, ref double a1)
        {
            double dx = line.Bx - line.Ax, dy = line.By - line.Ay;
            double fx = line.Ax - Center.x, fy = line.Ay - Center.y;
            double a = dx * dx + dy * dy, b = 2 * (fx * dx + fy * dy), c = fx * fx + fy * fy - Radius * Radius;
            var disc = b * b - 4 * a * c;
            if (a == 0 || disc < 0) return false;
            var root = Math.Sqrt(disc);
            t0 = (-b - root) / (2 * a);
            t1 = (-b + root) / (2 * a);
            a0 = Math.Atan2(fy + t0 * dy, fx + t0 * dx);
            a1 = Math.Atan2(fy + t1 * dy, fx + t1 * dx);
            return true;
        }
    }
}

namespace Grasshopper.Kernel.Geometry.Delaunay
{
    /// <summary>Which nodes each node is joined to by the triangulation.</summary>
    public class Connectivity
    {
        private readonly List<List<int>> _connections;
        internal Connectivity(List<List<int>> connections) { _connections = connections; }
        public List<int> GetConnections(int index) => _connections[index];
    }

    /// <summary>Delaunay triangulation of planar nodes (Bowyer-Watson).</summary>
    public static class Solver
    {
        public static Connectivity Solve_Connectivity(Node2List nodes, double jitter, bool includeConvexHullEdges)
        {
            var triangles = Triangulate(nodes);
            var edges = new Dictionary<(int, int), int>();
            foreach (var t in triangles)
                for (var k = 0; k < 3; k++)
                {
                    int a = t[k], b = t[(k + 1) % 3];
                    var e = a < b ? (a, b) : (b, a);
                    edges[e] = edges.TryGetValue(e, out var n) ? n + 1 : 1;
                }
            var connections = Enumerable.Range(0, nodes.Count).Select(_ => new List<int>()).ToList();
            foreach (var e in edges)
            {
                // A hull edge belongs to one triangle only.
                if (!includeConvexHullEdges && e.Value == 1) continue;
                connections[e.Key.Item1].Add(e.Key.Item2);
                connections[e.Key.Item2].Add(e.Key.Item1);
            }
            foreach (var c in connections) c.Sort();
            return new Connectivity(connections);
        }

        private static List<int[]> Triangulate(Node2List nodes)
        {
            var n = nodes.Count;
            var pts = nodes.Select(p => (p.x, p.y)).ToList();
            if (n < 3) return new List<int[]>();
            double minX = pts.Min(p => p.x), minY = pts.Min(p => p.y), maxX = pts.Max(p => p.x), maxY = pts.Max(p => p.y);
            var size = Math.Max(maxX - minX, maxY - minY) * 20 + 1;
            double cx = (minX + maxX) / 2, cy = (minY + maxY) / 2;
            // A super-triangle around every node.
            pts.Add((cx - size, cy - size));
            pts.Add((cx + size, cy - size));
            pts.Add((cx, cy + size));
            var triangles = new List<int[]> { new[] { n, n + 1, n + 2 } };
            for (var i = 0; i < n; i++)
            {
                var bad = triangles.Where(t => InCircle(pts[t[0]], pts[t[1]], pts[t[2]], pts[i])).ToList();
                var boundary = new List<(int, int)>();
                foreach (var t in bad)
                    for (var k = 0; k < 3; k++)
                    {
                        var e = (t[k], t[(k + 1) % 3]);
                        var shared = bad.Any(o => o != t && o.Contains(e.Item1) && o.Contains(e.Item2));
                        if (!shared) boundary.Add(e);
                    }
                triangles.RemoveAll(bad.Contains);
                triangles.AddRange(boundary.Select(e => new[] { e.Item1, e.Item2, i }));
            }
            return triangles.Where(t => t.All(v => v < n)).ToList();
        }

        private static bool InCircle((double x, double y) a, (double x, double y) b, (double x, double y) c, (double x, double y) p)
        {
            double ax = a.x - p.x, ay = a.y - p.y, bx = b.x - p.x, by = b.y - p.y, cx = c.x - p.x, cy = c.y - p.y;
            var det = (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay);
            var orientation = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
            return orientation > 0 ? det > 0 : det < 0;
        }
    }
}
