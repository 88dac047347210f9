// Stand-in for Grasshopper's planar geometry helpers: nodes, lines and circles in two dimensions.
using System;

namespace Grasshopper.Kernel.Geometry
{
    public class Node2
    {
        public Node2(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class Line2
    {
        public Line2(double x0, double y0, double x1, double y1) { A = new Node2(x0, y0); B = new Node2(x1, y1); }
        public Node2 A { get; }
        public Node2 B { get; }
    }

    public class Circle2
    {
        public Circle2(Node2 center, double radius) { Center = center; Radius = radius; }
        public Node2 Center { get; }
        public double Radius { get; }

        /// <summary>
        /// Intersects the circle with the infinite line: the line parameters t0 &lt;= t1 of the two
        /// crossings (0 at the line's start, 1 at its end) and the circle's angles a0 and a1 there;
        /// false when the line misses the circle.
        /// </summary>
        public bool Intersect(Line2 line, ref double t0, ref double t1, ref double a0, ref double a1)
        {
            double dx = line.B.X - line.A.X, dy = line.B.Y - line.A.Y;
            double fx = line.A.X - Center.X, fy = line.A.Y - Center.Y;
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
