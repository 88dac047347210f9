/*
 * Turns Grasshopper integer trees, whose rows each hold a node pair, into TC edge lists, adjacency
 * lists and GraphNet graphs, and turns edges back into trees. TreeSlicer groups a tree's paths by
 * their parent path and gives each group a jagged array, with -1 standing for a null item. C2C,
 * ToGraphs_CP and ToTopologyCollection all build on TreeSlicer's output. The remaining helpers
 * draw edges as Lines, write reports and merge points by tolerance.
 */
using Grasshopper;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using Rhino.Collections;

namespace Heteroptera.Kernel.Topology
{
    public static class TopologyExtension
    {
        /// <summary>
        /// Each edge in g.Topology_Edge_Node becomes a line between the points at its A and B
        /// indices.
        /// </summary>
        public static List<Line> GetLines(this GraphNet g, IEnumerable<Point3d> nodes) => ConnectionLines(nodes.ToList(), g.Topology_Edge_Node);
        /// <summary>
        /// Points are looked up first by Level and then by Index, so nodes[level][index] must exist
        /// for both ends of every pair.
        /// </summary>
        public static List<Line> GetLines(this GraphNet g, List<List<Point3d>> nodes) =>
            g.GetInterCons().Select(i => new Line(nodes[i.Item1.Level][i.Item1.Index], nodes[i.Item2.Level][i.Item2.Index])).ToList();
        public static Dictionary<GH_Path, int[][]> TreeSlicer(this GH_Structure<GH_Integer> T)
        {
            Dictionary<GH_Path, int[][]> o = new();
            // The key is the path with its last element removed, so {0;0}, {0;1} and {1;0} form
            // two groups: {0} with two rows and {1} with one.
            foreach (var i in T.Paths.ToList().GroupBy(i => i.CullElement().ToString()))
            {
                // A null item becomes -1 so that C2C can recognise and skip an incomplete row.
                int[][] values = i.Select(p => T.get_DataList(p).Select(u => u != null ? u.Value : -1).ToArray()).ToArray();
                GH_Path path = new GH_Path();
                // The string key is parsed back into a GH_Path.
                path.FromString(i.Key);
                o.Add(path, values);
            }
            return o;
        }
        /// <summary>
        /// 返回一个映射表，key是这棵树的path，value是Connectivity的二维数组
        /// </summary>
        public static KeyValuePair<GH_Path, TC[]>[] C2C(this GH_Structure<GH_Integer> ctt) => TreeSlicer(ctt).Select(b =>
        {
            //name 是 path，value是联系的矩阵
            int[][] pairs = b.Value;
            List<TC> conlist = new();
            // 遍历给定的array
            for (int i = 0; i < pairs.Length; i++)
            {
                int[] pair = pairs[i];
                // Only rows with exactly two non-null values become edges: {3,5} is kept, while
                // {3} and {3,null} are skipped.
                if (pair.Length == 2 && !pair.Contains(-1))
                {
                    // The row's position within its group is passed as the first argument.
                    TC connectivity = new(i, pair[0], pair[1]);
                    // Duplicates are dropped using TC's own equality.
                    if (connectivity.IsNormal && !conlist.Contains(connectivity))
                    {
                        conlist.Add(connectivity);
                    }
                }

            }

            return new KeyValuePair<GH_Path, TC[]>(b.Key, conlist.ToArray());
        }).ToArray();
        /// <summary>
        /// Branch {B} receives A and branch {A} receives B, so each node's branch lists its
        /// neighbours.
        /// </summary>
        public static DataTree<int> Pt(this IEnumerable<TC> a, int n)
        {
            DataTree<int> k = new DataTree<int>();
            foreach (TC i in a)
            {
                k.Add(i.A, new GH_Path(i.B));
                k.Add(i.B, new GH_Path(i.A));
            }
            foreach (List<int> branch in k.Branches)
                branch.Sort();
            return k;
        }
        //通过cpt获得图
        public static List<GraphNet> ToGraphs_CP(this GH_Structure<GH_Integer> cp) => C2C(cp).Select(i => new GraphNet(i.Value) { Path = i.Key.Indices }).ToList();



        //桥梁，c2p
        public static List<int>[] C2P(this IEnumerable<TC> ct, int n)
        {
            // With no edges, the result is n empty neighbour lists.
            if (ct == null || !ct.Any()) return Enumerable.Range(0, n).Select(i => new List<int>()).ToArray();
            Dictionary<int, List<int>> dic = new();
            // Keys 0..n-1 are created up front, so every edge endpoint must be below n or the
            // lookup throws.
            for (int i = 0; i < n; i++)
                dic.Add(i, new List<int>());
            // Edges are deduplicated, filtered by IsNormal and ordered by A and then B before
            // being added to both endpoints.
            foreach (TC a in ct.Distinct().Where(i => i.IsNormal).OrderBy(k => k.A).ThenBy(f => f.B).ToList())
            {
                dic[a.A].Add(a.B);
                dic[a.B].Add(a.A);
            }

            dic.Keys.ToList().ForEach(i => dic[i].Sort());
            List<List<int>> l = new();
            // Because the keys are 0..n-1, w equals n. For example, n=3 with edges (0,2) and (1,2)
            // gives [[2],[2],[0,1]].
            int w = dic.Keys.Max() + 1;
            for (int i = 0; i < w; i++)
                l.Add(dic.TryGetValue(i, out var v) ? v.ToList() : new List<int>());
            return l.ToArray();
        }
        public static GraphNet ToGraph(this int[][] a) => new(a);

        public static List<int>[] C2P(this IEnumerable<TC> ct)
        {
            List<TC> o = ct.Distinct().ToList();
            if (!ct.Any()) return Array.Empty<List<int>>();
            // The node count is taken as the largest B plus one, which assumes no A exceeds that
            // B.
            return C2P(o, o.Max(i => i.B) + 1);
        }

        public static List<Line> ConnectionLines(this List<Point3d> pp, IEnumerable<TC> tt) => tt.Select(i => new Line(pp[i.A], pp[i.B])).ToList();
        /// <summary>
        /// Unlike ToGraphs_CP, this passes the raw sliced rows, -1 entries included, to GraphNet
        /// without any filtering.
        /// </summary>
        public static List<GraphNet> ToTopologyCollection(this GH_Structure<GH_Integer> T) => TreeSlicer(T).Select(i => new GraphNet(i.Value) { Path = i.Key.Indices }).ToList();

        public static string Report<T>(this IEnumerable<T> a) => "\n" + string.Join("\n", a);
        public static string Report<T>(this IEnumerable<T> a, string deliminator) => "\n" + string.Join(deliminator, a);
        /// <summary>
        /// 连接GH_Path，用于降级操作
        /// </summary>
        public static GH_Path ToPath(this int[] a) => new(a);

        /// <summary>
        /// Each edge becomes one branch holding whatever its ToArray returns.
        /// </summary>
        public static GH_Structure<GH_Integer> ToCTree(this IEnumerable<TC> a, GH_Path path = null) => a.ToTree(i => i.ToArray(), path);

        /// <summary>The values of the branch at an index: a node's neighbours in a Node→Node tree.</summary>
        public static List<int> Branch(this GH_Structure<GH_Integer> tree, int index) => tree.Branches[index].Select(i => i.Value).ToList();
        public static GH_Structure<GH_Integer> ToTree<T>(this IEnumerable<T> enu, Func<T, int[]> adapter, GH_Path prepath = null) =>
            ToTree(enu.Select(i => adapter(i)), prepath);

        public static GH_Structure<GH_Integer> ToTree(this IEnumerable<IEnumerable<int>> enu, GH_Path prepath = null)
        {
            var enumerable = enu.ToList();
            GH_Structure<GH_Integer> tree = new();
            prepath ??= new();
            if (enumerable.Count <= 0) return tree;
            int pathindex = 0;
            // Each inner list gets its own branch under prepath plus a running index: with prepath
            // {2}, the lists go to {2;0}, {2;1} and so on.
            enumerable.ForEach(b => tree.AppendRange(b.Select(i => new GH_Integer(i)), prepath.AppendElement(pathindex++)));
            return tree;
        }

        /// <summary>One level deeper: item d's own lists go under {prepath;d}, as {d;0}, {d;1}.</summary>
        public static GH_Structure<GH_Integer> ToTree(this IEnumerable<IEnumerable<IEnumerable<int>>> enu, GH_Path prepath = null)
        {
            GH_Structure<GH_Integer> tree = new();
            prepath ??= new();
            int pathindex = 0;
            // Each outer item is converted under its own {prepath;d} path, and the results are
            // merged into one tree.
            foreach (var level in enu) tree.MergeStructure(level.ToTree(prepath.AppendElement(pathindex++)));
            return tree;
        }

        /// <summary>
        /// Returns the index of the nearest existing point within tol, and otherwise appends the
        /// point and returns its new index. For example, with P={(0,0,0)} and tol 0.01, (0,0,0.005)
        /// gives 0, while (1,0,0) is added and gives 1.
        /// </summary>
        public static int IndexOf(this Point3dList P, Point3d point, double tol)
        {
            if (P.Count == 0) { P.Add(point); return 0; }
            int i = P.ClosestIndex(point);
            if (point.DistanceTo(P[i]) <= tol)
            {
                return i;
            }
            else
            {
                i = P.Count;
                P.Add(point);
                return i;
            }
        }

    }

    /// <summary>A value paired with the id it goes by.</summary>
    public class aa<T, Q>
    {
        public T point;
        public Q id;

        public aa(T point, Q id)
        {
            this.point = point;
            this.id = id;
        }
    }
}
