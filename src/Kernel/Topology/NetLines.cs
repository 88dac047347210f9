/*
 * Turns line segments into a graph: endpoints are looked up in a shared point list within the
 * tolerance, each pairwise intersection becomes an extra node on both lines, and each line is cut
 * at its nodes, in order along it, into TC edges. The point list becomes Points and the
 * deduplicated edges go to the GraphNet base.
 */
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Heteroptera.Kernel.Topology
{
    public class NetLines : GraphNet
    {
        public Point3dList Points;

        private NetLines(List<TC> tc, Point3dList points) : base(tc, points.Count)
        {
            Points = points;
        }

        public static NetLines Create(List<Line> LineSet, double tol)
        {
            double iTol = tol;

            var RawPoints = new Point3dList();
            var tc = new List<TC>();

            var Insertions = new Dictionary<int, double>[LineSet.Count];

            //防止重复顶点
            for (int ii = 0; ii < LineSet.Count; ii++)
            {
                int a = RawPoints.IndexOf(LineSet[ii].From, iTol);
                int b = RawPoints.IndexOf(LineSet[ii].To, iTol);
                Insertions[ii] = new Dictionary<int, double>();
                // A line whose two ends resolve to the same point records no endpoints, though
                // intersections found later can still add nodes to it.
                if (a == b)
                    continue;
                Insertions[ii].Add(a, 0);
                Insertions[ii].Add(b, 1);
            }

            for (int i = 0; i < LineSet.Count - 1; i++)
                for (int j = i + 1; j < LineSet.Count; j++)
                {
                    double pi, pj;
                    try
                    {
                        if (Intersection.LineLine(LineSet[i], LineSet[j], out pi, out pj, tol, true))
                        {
                            int t = RawPoints.IndexOf(LineSet[i].PointAt(pi), iTol);
                            // The ContainsKey checks keep a crossing at an already recorded point,
                            // such as a shared endpoint, from being added twice.
                            if (!Insertions[i].ContainsKey(t))
                                Insertions[i].Add(t, pi);
                            if (!Insertions[j].ContainsKey(t))
                                Insertions[j].Add(t, pj);
                        }
                    }
                    catch (Exception)
                    {
                        //nothing
                    }
                }

            for (int i = 0; i < LineSet.Count; i++)
            {
                var dico = Insertions[i];
                var k = dico.Keys.ToList();
                // Sorting node indices by their parameter puts them in order along the line: nodes
                // {3: 0, 7: 1, 5: 0.4} give edges 3^5 and 5^7.
                k.Sort((a, b) => dico[a].CompareTo(dico[b]));
                for (int z = 0; z < k.Count - 1; z++)
                {
                    TC j = new TC(-1, k[z], k[z + 1]);
                    if (!tc.Contains(j))
                        tc.Add(j);
                }
            }

            return new NetLines(tc, RawPoints);
        }
    }
}
