/*
 * Models an undirected link between two InterNodes, stored with the smaller node first so that
 * equality, hashing and ordering ignore argument order. Each link owns a TC edge record that
 * points back to it, and the TC's Id serves as the link's Index. Static helpers convert between
 * link lists, GH_Structure trees whose paths end in level and node index, and GraphNet graphs.
 * Rotate and RetriveHyperCons are inverses: one writes each link under both endpoints, the other
 * reads it back once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Heteroptera.Kernel.Params;

namespace Heteroptera.Kernel.Topology
{
    public class HyperCon : IComparable
    {
        public InterNode A;
        public InterNode B;

        public HyperCon(InterNode a, InterNode b, TC tc = null)
        {
            // A self-link keeps the given order, gets LevelMode NA and returns before Tc is
            // assigned, so Tc stays null here.
            if (a.Equals(b))
            {
                LevelMode = GraphNet.LevelModes.NA;
                A = a;
                B = b;
                return;
            }

            // InterNode's > operator decides the order, so HyperCon(x, y) and HyperCon(y, x) hold
            // identical A and B.
            A = a > b ? b : a;
            B = a > b ? a : b;
            // Different levels with the same RefID give HD, different levels with different RefIDs
            // give NA, and equal levels give VT.
            if (a.Level != b.Level)
            {
                if (a.RefID != b.RefID)
                {
                    LevelMode = GraphNet.LevelModes.NA;
                }
                else
                {
                    LevelMode = GraphNet.LevelModes.HD;
                }

            }
            else
            {
                LevelMode = GraphNet.LevelModes.VT;

            }

            // A new TC gets Id -1 and the endpoints' GlobalIDs; a supplied TC is re-pointed at
            // this link so both sides stay linked.
            if (tc == null)
            {
                Tc = new TC(-1, A.GlobalID, B.GlobalID) { Hyper = this };
            }
            else
            {
                tc.Hyper = this;
                Tc = tc;
            }
        }

        /// <summary>
        /// LevelMode is taken as given rather than derived, and a supplied tc keeps whatever Hyper
        /// it already had.
        /// </summary>
        public HyperCon(InterNode a, InterNode b, GraphNet.LevelModes levelMode, TC tc)
        {
            A = a > b ? b : a;
            B = a > b ? a : b;
            LevelMode = levelMode;
            Tc = (tc ?? new TC(-1, A.GlobalID, B.GlobalID) { Hyper = this });
        }

        /// <summary>
        /// Index reads and writes Tc.Id, so it needs a non-null Tc.
        /// </summary>
        public int Index
        {
            get { return Tc.Id; }
            set { Tc.Id = value; }
        }

        public bool IsNormal => LevelMode == GraphNet.LevelModes.NA;
        public GraphNet.LevelModes LevelMode { get; set; }
        public TC Tc { get; set; }

        public bool SameLevel => A.Level == B.Level;
        public double Len { get; set; }


        public int CompareTo(object obj)
        {

            var c = obj as HyperCon;
            if (c == null)
            {
                return 1;
            }


            // Orders by A, then by B for links that share A.
            return A != c.A ? A.CompareTo(c.A) : B.CompareTo(c.B);
        }

        public bool Equals(HyperCon m)
        {
            return A.Equals(m.A) && B.Equals(m.B);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj is HyperCon && Equals(obj as HyperCon);

        }


        public override int GetHashCode()
        {
            return A.GetHashCode() * 72 ^ B.GetHashCode();

        }



        public static GraphNet Flatten(Grasshopper.Kernel.Data.GH_Structure<GH_Internode> dodo)
        {
            return dodo.ToGraph();
        }

        /// <summary>
        /// Endpoints are deduplicated and sorted, and each TC uses the positions of its endpoints
        /// in that list. For example, links (n3,n5) and (n1,n3) give nodes [n1,n3,n5] and TCs (1,2)
        /// and (0,1).
        /// </summary>
        public static GraphNet Flatten(List<HyperCon> dodo)
        {
            var interNodes = dodo.SelectMany(i => new[] { i.A, i.B }).Distinct().ToList();
            interNodes.Sort();


            return new GraphNet(dodo.Select(i => new TC(-1, interNodes.IndexOf(i.A), interNodes.IndexOf(i.B))).ToList())
            { InterNodes = interNodes };
        }



        public static List<HyperCon> From_CIT(Grasshopper.Kernel.Data.GH_Structure<GH_Internode> CIT)
        {
            var conns = new List<HyperCon>();

            foreach (var path in CIT.Branches)
            {
                // Only the first two items of each branch are used as the link's endpoints.
                conns.Add(new HyperCon(path[0].Value, path[1].Value, default(TC)));

            }

            return conns;

        }


        public static List<HyperCon> RetriveHyperCons(Grasshopper.Kernel.Data.GH_Structure<GH_Internode> pit, List<InterNode> internodes)
        {
            var conns = new List<HyperCon>();

            // Lookups below index each level's list by position, so a node's Index must match its
            // position within its level group.
            var dic = internodes.GroupBy(i => i.Level).ToDictionary(i => i.Key, i => i.ToList());

            foreach (var path in pit.Paths)
            {
                // The last two path indices are reversed, so indices[0] is the node index and
                // indices[1] is the level; path {0;2;5} gives p = dic[2][5].
                var indices = path.Indices.AsEnumerable().Reverse().Take(2).ToArray();

                var p = dic[indices[1]][indices[0]];

                var branch = pit.get_DataList(path).Select(u => u.Value).ToList()
                    .Select(i => dic[i.Level][i.Index]).ToList();

                // Rotate stores each link under both endpoints, so keeping only b > p adds every
                // pair once.
                conns.AddRange(branch.Where(b => b > p).Select(b => new HyperCon(p, b, default(TC))));


            }

            return conns;

        }
        public static List<HyperCon> RetriveHyperCons(Grasshopper.Kernel.Data.GH_Structure<GH_Internode> pit, out List<InterNode> internodes)
        {
            // Paths are grouped by their second-to-last index as the level, and each path's last
            // index becomes a node index within that level.
            var a = pit.Paths.GroupBy(i => LevelFromPath(i)).ToDictionary(i => i.Key, i => i.Select(u => u.Indices.Last()).ToList());
            internodes = a.SelectMany(i => i.Value.Select(u => new InterNode(i.Key, u))).ToList();
            return RetriveHyperCons(pit, internodes);
        }

        private static int LevelFromPath(Grasshopper.Kernel.Data.GH_Path p)
        {
            var indices = p.Indices;
            return indices[indices.Length - 2];

        }

        public static Grasshopper.Kernel.Data.GH_Structure<GH_Internode> Rotate(List<HyperCon> dodo, Grasshopper.Kernel.Data.GH_Path prepend)
        {
            var dic = new Grasshopper.Kernel.Data.GH_Structure<GH_Internode>();

            foreach (var hyperCon in dodo)
            {
                // The same link is written twice, at prepend;level;index of each endpoint, each
                // time holding the opposite endpoint.
                dic.Append(new GH_Internode(hyperCon.B), prepend.AppendElement(hyperCon.A.Level).AppendElement(hyperCon.A.Index));
                dic.Append(new GH_Internode(hyperCon.A), prepend.AppendElement(hyperCon.B.Level).AppendElement(hyperCon.B.Index));
            }

            return dic;

        }

        public GH_Internode[] ToGoosArray()
        {
            return new[]
            {
                new GH_Internode(A),
                new GH_Internode(B)
            };
        }



        static GH_Internode ToHyperIndexGoo(List<Grasshopper.Kernel.Data.GH_Path> paths, InterNode s)
        {
            // The path comes from the node's Level, and the node's Index is passed alongside it.
            return new GH_Internode(paths[s.Level], s.Index);
        }



        static GH_Internode ToHyperIndexGoo(Dictionary<int, Grasshopper.Kernel.Data.GH_Path> paths, InterNode s)
        {
            return new GH_Internode(paths[s.Level], s.Index);
        }

        public override string ToString()
        {
            return $"{A}^{B} : {LevelMode}";
        }
    }
}
