/*
 * Identifies a node by a (Level, Index) pair, which alone drives equality, hashing, ordering,
 * string form and Grasshopper path output; GlobalID, Cap and RefID are carried but not read here.
 */
using System;

namespace Heteroptera.Kernel.Topology
{
    public class InterNode : IComparable
    {
        #region Constructors

        public int GlobalID;

        public int Index;

        public int Level;

        public int Cap;

        public Grasshopper.Kernel.Data.GH_Path ToPath()
        {
            return new Grasshopper.Kernel.Data.GH_Path (new int[] { Level, Index }); 
        }


        public Grasshopper.Kernel.Data.GH_Path ToPath(Grasshopper.Kernel.Data.GH_Path prepath)
        {
            return prepath.AppendElement(Level).AppendElement(Index); 
        }

        /// <summary>
        /// Copies only Level and Index; GlobalID, Cap and RefID keep their defaults.
        /// </summary>
        public InterNode(InterNode h)
        {
            Level = h.Level;
            Index = h.Index;
        }

        public InterNode(int level, int index)
        {
            Level = level;
            Index = index;
        }
        #endregion

        public int RefID { get; set; }

        /// <summary>
        /// Orders by Level, then by Index; any argument that is not an InterNode, including null,
        /// sorts before this one.
        /// </summary>
        public int CompareTo(object obj)
        {
            var node = obj as InterNode;
            return (object)node != null ? (Level != node.Level ? Level.CompareTo(node.Level)
                : Index.CompareTo(node.Index)) : 1;
        }

        public bool Equals(InterNode other)
        {
            return Level == other.Level && Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            return obj == null ? false : obj is InterNode ? Equals((InterNode)obj) : false;
        }

        public static InterNode FromString(string s)
        {
            // Reads the last two digit runs joined by one of : ; , ( ) | ^ *, anchored at the end,
            // so "3:12" and "node 3^12" both give Level 3, Index 12.
            var match = System.Text.RegularExpressions.Regex.Match(s, @"(?<level>\d+)[:;,\(\)|\^\*](?<index>\d+)$");
            return new InterNode(int.Parse(match.Groups["level"].Value), int.Parse(match.Groups["index"].Value));
        }

        public override int GetHashCode()
        {
            // Depends only on Level and Index, matching Equals.
            return (Level * 397) ^ Index;
        }

        public static bool operator ==(InterNode a, InterNode b)
        {
            return a.Equals(b);
        }

        public static bool operator >(InterNode a, InterNode b)
        {
            if (a.Level != b.Level)
                return a.Level > b.Level;
            return a.Index > b.Index;
        }

        public static bool operator !=(InterNode a, InterNode b)
        {
            return !a.Equals(b);
        }

        public static bool operator <(InterNode a, InterNode b)
        {
            if (a.Level != b.Level)
                return a.Level < b.Level;
            return a.Index < b.Index;
        }

        public int OveralIndex(System.Collections.Generic.List<int> k)
        {
            // Flattens to one index by adding the counts of all earlier levels: with k = [4, 3,
            // 5], Level 2 and Index 1 give 4 + 3 + 1 = 8.
            return System.Linq.Enumerable.Sum(System.Linq.Enumerable.Take(k, Level)) + Index;
        }

        public override string ToString()
        {
            return $"{Level,5}:{Index,-3}";
        }
    }
}
