/*
 * Finds which polylines are adjacent. Two polylines count as adjacent when an edge of each lies on
 * the same line, within tolerance, and the two edges overlap along that line by more than the
 * tolerance. The rectangle mode buckets bounding-box sides by coordinate, the orthographic mode
 * buckets every segment by its fixed coordinate, and the free mode lets RayPack group collinear
 * segments. Every mode emits a TC built from -1, the lower polyline index and the higher one.
 * GraphNet then turns these into a cell-to-cell topology tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino.Collections;
using Rhino.Geometry;

namespace Heteroptera.Components.Networks.E_DualTopology
{
    public class Topology_Of_Adjacencies : Heteroptera_Component
    {
        public Topology_Of_Adjacencies() : base("Adjacency",
            "Computes adjacency relationships among a list of polylines. Polylines do not need to share points to be matched as adjacent cells; edge alignment is the key criterion. This component offers three computation modes with different complexity levels and is most useful for very complex networks.")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(
                "Polylines", 
                "PL",
                "The orthographic polylines on which this component will compute the topological adjacency",
                GH_ParamAccess.list);

            pManager.AddIntegerParameter(
                "Method", 
                "M",
                "The method of search:\n" +
                "0: Rectangular Polylines\n" +
                "1: Orthographic Polylines\n" +
                "2: Free Polylines",
                GH_ParamAccess.item,
                2);

            (pManager[1] as Param_Integer).AddNamedValue("Rectangular : Very Fast computation", 0);
            (pManager[1] as Param_Integer).AddNamedValue("Orthographic :  Fast computation", 1);
            (pManager[1] as Param_Integer).AddNamedValue("Angular (FreeAngle) : Not as fast as other modes", 2);

            pManager.AddNumberParameter(
                "Tolerance",
                "T",
                "Searching distance",
                GH_ParamAccess.item,
               0.01);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(
                ParamTopo.Param_Topology(
                    ParamTopo.state.Cell,
                    ParamTopo.state.Cell));
        }

        //==================================================================================

        public static int finder(double x, double t, List<double> s)
        {
            // Clusters coordinates: the first stored value within t of x wins, and otherwise x is
            // appended. With s=[0,5] and t=0.01, x=5.005 returns 1 and x=3 is appended and returns
            // 2. The result depends on input order.
            int index = s.FindIndex(i => Math.Abs(x - i) <= t);

            if (index != -1) return index;

            index = s.Count;
            s.Add(x);
            return index;
        }

        private List<TC> TopoAdjFromRects(List<Polyline> rects, double tol)
        {
            var Vs = new List<double>();
            var Hs = new List<double>();

            // ToList forces every DGR constructor to run now, filling Hs and Vs. The bucket lists
            // below are sized from those counts, so they must be built afterwards.
            var DGRs = rects.Select((x,i) => new DGR(i, x, ref Hs, ref Vs, tol)).ToList();

            // One list per distinct coordinate: h0/h1 hold the rectangles whose bottom/top lies at
            // that Y, and v0/v1 hold those whose left/right lies at that X.
            var h0 = Hs.Select(i => new List<DGR>()).ToList();
            var h1 = Hs.Select(i => new List<DGR>()).ToList();
            var v0 = Vs.Select(i => new List<DGR>()).ToList();
            var v1 = Vs.Select(i => new List<DGR>()).ToList();

            DGRs.ForEach(i =>
            {
                h0[i.h0].Add(i);
                h1[i.h1].Add(i);
                v0[i.v0].Add(i);
                v1[i.v1].Add(i);
            });

            var tcc = new List<TC>();

            DGRs.ForEach(x =>
            {

                // A right neighbour's left side shares x's right X, a left neighbour's right side
                // shares x's left X, and the same holds vertically. Side ranges must overlap, and
                // only higher indices are taken, so each pair is emitted from its lower index.
                var _tcs = v0[x.v1].Where(i => i.index > x.index && Connected(x.V_Domain, i.V_Domain, tol)).ToList();
                _tcs.AddRange(v1[x.v0].Where(i => i.index > x.index && Connected(x.V_Domain, i.V_Domain, tol)));
                _tcs.AddRange(h0[x.h1].Where(i => i.index > x.index && Connected(x.H_Domain, i.H_Domain, tol)));
                _tcs.AddRange(h1[x.h0].Where(i => i.index > x.index && Connected(x.H_Domain, i.H_Domain, tol)));

                tcc.AddRange(_tcs.Select(i => new TC(-1, x.index, i.index)));
            });

            return tcc;
        }

        /// <summary>
        /// Rectangle mode reads only the bounding box, so any polyline is treated as its box.
        /// V_Domain is the Y span, compared along vertical sides, and H_Domain is the X span.
        /// </summary>
        public class DGR
        {
            public int h0;
            public int h1;
            public int v0;
            public int v1;
            public int index;

            public Interval V_Domain;
            public Interval H_Domain;

            public DGR(int index, Polyline g, ref List<double> H, ref List<double> V, double t)
            {
                this.index = index;

                var bb = ((Point3dList)g).BoundingBox;

                var minY = bb.Min.Y;
                var maxY = bb.Max.Y;

                var minX = bb.Min.X;
                var maxX = bb.Max.X;

                h0 = finder(minY, t, H);
                h1 = finder(maxY, t, H);
                v0 = finder(minX, t, V);
                v1 = finder(maxX, t, V);

                V_Domain = new Interval(minY, maxY);
                H_Domain = new Interval(minX, maxX);
            }
        }

        //==================================================================================

        private List<TC> TopoAdjFromOrtho(List<Polyline> pls, double tol)
        {
            var Vs = new List<double>();
            var Hs = new List<double>();

            var _DGOs = pls.Select((x, i) =>
                new DGO(i, x, Hs, Vs, tol)).ToList();

            var V = Vs.Select(i => new List<Segment>()).ToList();
            var H = Hs.Select(i => new List<Segment>()).ToList();

            foreach (var pl in _DGOs)
            {
                foreach (var seg in pl)
                {
                    // Each segment goes into the bucket of its constant coordinate, Y for
                    // horizontal and X for vertical, so only segments on one line are compared.
                    if (seg.Isvertical)
                        V[seg.Inicator].Add(seg);
                    else
                        H[seg.Inicator].Add(seg);
                }
            }

            var tcc = new List<TC>();

            foreach (var pl in _DGOs)
            {
                // A segment is matched against the segments in its own bucket whose parent
                // polyline has a higher index. This skips edges of the same polyline and pairs
                // already found from the other side.
                var _marked = pl.SelectMany(s => s.Isvertical
                        ? V[s.Inicator]
                            .Where(i => i.parent > s.parent &&
                                        Connected(s.Domain, i.Domain, tol))
                        : H[s.Inicator]
                            .Where(i => i.parent > s.parent &&
                                        Connected(s.Domain, i.Domain, tol))).ToList();

                tcc.AddRange(_marked.Select(i =>
                                 new TC(-1,
                                     pl.index,
                                     i.parent)));
            }

            return tcc;
        }

        public class Segment
        {
            public bool Isvertical;
            public Interval Domain;
            public int Inicator;
            public int id;
            public int parent;

            public Segment(int id, int parent, bool isvertical, int inicator, Interval domain)
            {
                this.id = id;
                this.parent = parent;
                this.Isvertical = isvertical;
                this.Inicator = inicator;
                this.Domain = domain;
                // Segments can run in either direction. Making the domain increasing gives
                // Connected the T0 <= T1 it relies on.
                this.Domain.MakeIncreasing();
            }
        }

        public class DGO : List<Segment>
        {
            public int index;

            public DGO(int index, Polyline pl, List<double> H, List<double> V, double t)
            {
                this.index = index;

                this.AddRange(pl.GetSegments().Select((s,i) =>
                {
                    // Direction is the full From-to-To vector, so a segment counts as horizontal
                    // once its X change reaches t. For example, with t=0.01, (0,0)-(0,3) is
                    // vertical: it is bucketed by FromX and its domain is the Y span.
                    if (Math.Abs(s.Direction.X) >= t)
                    {
                        var horizital = new Segment(i, index, false, finder(s.FromY, t, H), new Interval(s.FromX, s.ToX));
                      
                        return horizital;
                    }
                    var vertical = new Segment(i, index, true, finder(s.FromX, t, V), new Interval(s.FromY, s.ToY));
                 
                    return vertical;
                }));
            }
        }

        private List<TC> TopoAdjFreeForm(List<Polyline> pls, double tol, out RayPack raypack)
        {
            // Element k records which polyline and which segment index line k of p0 came from.
            var ids = new List<(int, int)>();

            var p0 = new List<Line>();

            for (var i = 0; i < pls.Count; i++)
            {
                var _data = pls[i].GetSegments();

                for (var j = 0; j < _data.Length; j++)
                {
                    var l = _data[j];
                    p0.Add(l);
                    ids.Add((i, j));
                }
            }

            raypack = new RayPack(p0, tol);

            // Parent and segment index are copied onto the rays by position, so the pairing
            // assumes raypack[k] belongs to p0[k].
            for (var k = 0; k < raypack.Count; k++)
            {
                var (i, j) = ids[k];
                raypack[k].parent = i;
                raypack[k].child_Id = j;
            }

            var group = raypack.Groups;
            var _lookup = raypack.GroupBy(i => i.parent).ToDictionary(i => i.Key, i => i.ToList());

            var output = new HashSet<TC>();

            foreach (var kvp in _lookup)
            {
                foreach (var x in kvp.Value)
                {
                    // Candidates are the rays in x's group that come from a higher-indexed
                    // polyline and overlap x by more than tol. Distinct keeps a single entry for
                    // each neighbouring polyline.
                    var _need_check = group[x.grouping].Where(
                        i => i.parent > kvp.Key &&
                             Connected(x.Domain, i.Domain, tol)).Select(i => i.parent).Distinct().ToList();

                    if (_need_check.Count > 0)
                        output.UnionWith(_need_check.Select(i => new TC(-1, kvp.Key, i)));
                }
            }

            return output.ToList();
        }

        /// <summary>
        /// Both intervals are assumed increasing. The one that starts first is t0, and its end
        /// minus the later start is the overlap. With tol 0.01, [0,5] and [4,9] give 1 and connect,
        /// while [0,5] and [5,9] give 0, so touching only at a point is not adjacency.
        /// </summary>
        private static bool Connected(Interval ta, Interval tb, double tol)
        {
            Interval t0, t1;

            if (ta.T0 < tb.T0)
            {
                t0 = ta;
                t1 = tb;
            }
            else
            {
                t0 = tb;
                t1 = ta;
            }

            return t0.T1 - t1.T0 > tol;
        }

        //==================================================================================

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var polys = new List<Polyline>();

            var c_polys = new List<Curve>();
            DA.GetDataList(0, c_polys);

            // TrueForAll stops at the first curve that is not a polyline. An error is then raised
            // and no output is set.
            if (!c_polys.TrueForAll(i =>
                {
                    var _ok = i.TryGetPolyline(out var _seg);
                    if(_ok)polys.Add(_seg);
                    return _ok;
                }))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All curves must be polyline");
                return;
            }

            var method = 1;
            DA.GetData(1, ref method);
            // Maps the method into range for positive values, e.g. 4 becomes 1. A negative input
            // keeps a negative remainder, which shows "?" and yields no pairs.
            method %= 3;

            var okcount = method switch
            {
                0 => "Rectangle",
                1 => "Orthographic",
                2 => "Free Shape",
                _ => "?"
            };
            Message = okcount;

            // If the tolerance input yields no value, the search runs with zero tolerance.
            var tol = 0.0;
            DA.GetData(2, ref tol);

            RayPack network_info = null;

            var tcc = method switch
            {
                0 => TopoAdjFromRects(polys, tol),
                1 => TopoAdjFromOrtho(polys, tol),
                2 => TopoAdjFreeForm(polys, tol, out network_info),
                _ => new List<TC>()
            };

            // The node count comes from the number of polylines, so polylines without neighbours
            // still have entries in the topology.
            var net = new GraphNet(tcc, polys.Count);

            var path = DA.ParameterTargetPath(0);

            DA.SetDataTree(0, net.Topology.ToTree(path));
        }

        protected override Bitmap Icon => Resources.Adjacaency;

        public override Guid ComponentGuid => new Guid("980bd972-3623-40a9-85d9-89807ce118c9");
    }
}
