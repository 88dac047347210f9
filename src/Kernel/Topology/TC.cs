/*
 * Describes a connection between two node indices, built with A not above B and compared, hashed
 * and ordered by A then B. It also carries length, flags, ids and region data, and LevelModDefiner
 * classifies its line by slope, flipping A and B so A is the lower end.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using static Heteroptera.Kernel.Topology.GraphNet;

namespace Heteroptera.Kernel.Topology
{
    public class TC : IComparable
    {
        private const double tol = 0.001;
        public int A;
        public int B;

        public List<TCycle> Regs { get; set; }

        public double Len { get; set; }

        public bool Touched { get; set; }

        public int ParentID { get; set; }

        public int SegmentID { get; set; }

        public HalfCon Half;

        public int Id;

        public uint Weight;

        public ConType Type;

        public bool Flag;

        /// <summary>The link between networks that this connection stands for, if any.</summary>
        public HyperCon Hyper;

        public TC(int id, int a, int b)
        {
            A = a > b ? b : a;
            B = a > b ? a : b;
            Id = id;
        }

        /// <summary>
        /// Copies only A, B and Len; Id and the other members keep their defaults.
        /// </summary>
        public TC(TC tc)
        {
            A = tc.A; B = tc.B; Len = tc.Len;
        }

        public int CompareTo(object obj)
        {
            var tc = obj as TC;
            if ((object)tc == null)
                return 1;
            else
                return A == tc.A ? B.CompareTo(tc.B) : A.CompareTo(tc.A);
        }

        public bool Equals(TC other)
        {
            return A == other.A && B == other.B;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var other = obj as TC;
            return ((object)other == null) ? false : Equals(other);
        }

        /// <summary>
        /// Swaps the ends in place, so A may exceed B afterwards and the edge no longer equals one
        /// built from the same ends.
        /// </summary>
        public void flip()
        {
            int m = A;
            A = B;
            B = m;
        }

        public override int GetHashCode()
        {
            // Evaluates as (A * B) ^ (B + 13); for 2^5 that is 10 ^ 18 = 24.
            return A * B ^ (B + 13);
        }

        public STC ToStruct()
        {
            return new STC(A, B);
        }

        /// <summary>
        /// Returns NA for a line shorter than tol, else orients it upward, flipping this edge too
        /// when needed. Direction is not unitized, so Flat means a height change under 0.001
        /// whatever the length: (2,3,0)-(2,3,4) gives I, (0,0,0)-(1,0,5) gives Bridge.
        /// </summary>
        public LevelModes LevelModDefiner(Line l)
        {
            //头指针在尾指针之上 
            if (l.Length < tol)
                return LevelModes.NA;

            if (l.FromZ > l.ToZ)
            {
                l.Flip();
                flip();
            }

            //Z向恒定
            if (l.Direction.Z < tol)
                return LevelModes.Flat;

            //XY向恒定
            if (Math.Abs(l.Direction.X) < tol)
            {
                if (Math.Abs(l.Direction.Y) < tol)
                    return LevelModes.I;
            }

            return LevelModes.Bridge;
        }

        public LevelModes LevelModDefiner(List<Point3d> pp)
        {
            return LevelModDefiner(ToLine(pp));
        }

        public static bool operator ==(TC n, TC m)
        {
            return n is null ? m is null : n.Equals((object)m);
        }

        public static bool operator !=(TC n, TC m)
        {
            return !(n == m);
        }

        /// <summary>
        /// Returns a duplicate through the main constructor, which puts the smaller end back in A
        /// even if this edge was flipped.
        /// </summary>
        public static TC operator !(TC n)
        {
            return n.Duplicate();
        }

        public int[] ToArray()
        {
            return new int[] { A, B };
        }

        public Line ToLine(IList<Point3d> pp)
        { return new Line(pp[A], pp[B]); }

        public override string ToString()
        {
            return A + "^" + B;
        }

        public TC Duplicate()
        {
            return new TC(Id, A, B);
        }

        public double SetLength(List<Point3d> p)
        {
            Len = p[A].DistanceTo(p[B]);
            return Len;
        }

        public bool IsNormal { get { return A != B; } }
    }
}
