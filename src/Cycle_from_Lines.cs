/*
 * Finds the closed regions that a set of lines encloses in the world XY plane and returns them as
 * polylines, node cycles and a cycle network. CalcRegions first removes duplicate lines, splits
 * the rest at their crossings and drops tiny pieces, then merges line ends into indexed nodes. It
 * sorts each node's neighbours by angle, forms wedges between angular neighbours and chains the
 * wedges into faces. Counterclockwise faces become cells, and the largest clockwise face becomes
 * the outer boundary. SolveInstance then builds a GraphNet over the same nodes and edges, attaches
 * each cell as a cycle of halves, and outputs the boundary and the lines that bound no cell.
 */
using

Grasshopper;

using

Grasshopper.Kernel;

using

Grasshopper.Kernel.Data;

using

Grasshopper.Kernel.Parameters;

using

Grasshopper.Kernel.Types;

using

Rhino;

using

Rhino.Display;

using

Rhino.Geometry;

using

Rhino.Geometry.Intersect;

using

System;

using

System.Collections.Generic;

using

System.ComponentModel;

using

System.Drawing;

using

System.Linq;

using

Heteroptera.Components.Networks.E;

using

Heteroptera.Components.Vectors.A_Vectors;

using

Heteroptera.Kernel;

using

Heteroptera.Kernel.Params;

using

Heteroptera.Kernel.Topology;

using

Heteroptera.Properties;



namespace

Heteroptera.Components.Networks.E_DualTopology

{

    public class Cycle_from_Lines : Heteroptera_Component

    {

        public Cycle_from_Lines()

          : base("", "Calculate the topology of the adjacency and overlapping of a list of boxes")

        {

        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)

        {

            pManager.AddLineParameter("Lines", "L", "Lines to find regions in between", GH_ParamAccess.list);

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)

        {

            pManager.Register_CurveParam("Cells", "", "Cell Polyline", GH_ParamAccess.list);

            pManager.RegisterParam(new Param_DualNet());

            pManager.AddParameter(ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Node));

            pManager.Register_IntegerParam("Boundary-Node", "B→N", "The Boundary by nodes", GH_ParamAccess.list);

            pManager.Register_IntegerParam("Boundary-Edge", "B→E", "The Boundary by edges", GH_ParamAccess.list);

            pManager.Register_CurveParam("Boundary", "Bound", "Boundary Polyline");

            pManager.Register_LineParam("Single Lines", "Singles", "List of single lines. A single line cannot enclose adjoining cells.", GH_ParamAccess.list);

        }



        protected override void SolveInstance(IGH_DataAccess DA)

        {

            List<Line> Lns = new List<Line>();



            List<List<int>> RegionTopologies = new List<List<int>>();

            List<Polyline> RegionCurves = new List<Polyline>();

            List<Line> UnqCrvs = new List<Line>();



            if (!DA.GetDataList(0, Lns)) return;



            CalcRegions(Lns, out RegionTopologies, out RegionCurves, out UnqCrvs, out var Nodes, out var Edges, out var Boundary);

            DA.SetDataList(0, RegionCurves);

            // The network of the split lines over the same nodes holds the cells as its cycles: each
            // cell's halves run from one node to the next, so their heads are the cell's nodes.
            var net = new GraphNet(Edges.Select(e => new TC(-1, e[0], e[1])).ToList(), Nodes.Count);
            var halves = net.GetHalfSet(GraphNet.HalfSrotType.Basic, false).PC;
            // For node cycle c, the half at position i comes from the list at the previous node,
            // wrapping to the last node when i is 0, and is the one whose Head is c[i]. For
            // [0,1,2] it takes the half with Head 0 from node 2's list, then Head 1 from node 0's
            // list, then Head 2 from node 1's list.
            List<GraphNet.HalfCon> Chain(List<int> c) => c.Select((n, i) => halves[c[(i + c.Count - 1) % c.Count]].First(h => h.Head == n)).ToList();
            // Each cell becomes a cycle whose ID is its index in RegionTopologies, so cycle IDs
            // line up with output 2 and with the polylines of output 0, which were added in the
            // same order.
            net.CycleBank.AddRange(RegionTopologies.Select((c, i) => new GraphNet.TCycle(Chain(c), new GraphNet.TContinent()) { ID = i }));

            DA.SetData(1, new CycleGoo(net));

            // The cells are grouped under the path of the input lines.
            DA.SetDataTree(2, RegionTopologies.ToTree(DA.ParameterTargetPath(0)));

            DA.SetDataList(3, Boundary);

            // The boundary's edges are read off its half chain, so they follow the boundary's node
            // order.
            DA.SetDataList(4, Chain(Boundary).Select(h => h.Con));

            // The first node is appended to close the polyline. When no face has a positive sum
            // the boundary is empty and this output is not set.
            if (Boundary.Any()) DA.SetData(5, new Polyline(Boundary.Append(Boundary[0]).Select(i => Nodes[i])));

            // Single lines are those with no cell on either side.
            DA.SetDataList(6, net.Topology_Edge_Node.Where(t => t.Half.Region == null && t.Half.Pair.Region == null).Select(t => t.ToLine(Nodes)));

        }



        public Point3d Av(Point3d pt1, Point3d pt2, double t, double T)

        {

            // Weighted blend of the two points: t=1 gives pt1, t=0 gives pt2, and t=0.25 lands
            // three quarters of the way from pt1 to pt2. The result is rounded by the Round
            // extension using T.
            return ((pt1 * t) + (pt2 * (1 - t))).Round(T);

        }



        public List<Line> SplitLine(Line Ln, List<double> T)

        {

            // T must hold at least one value, or T1[0] fails. The parameters are sorted, and 0 and
            // 1 are added where missing, so {0.5} becomes {0,0.5,1} and yields two halves. Values
            // very close together give very short pieces.
            List<double> T1 = T.OrderBy(p => p).ToList();

            if (T1[0] != 0) T1.Insert(0, 0);

            if (T1[T1.Count - 1] != 1) T1.Add(1);

            List<Line> Lns = new List<Line>();

            for (int i = 0; i < T1.Count - 1; i++)

            {

                Lns.Add(new Line(Ln.PointAt(T1[i]), Ln.PointAt(T1[i + 1])));

            }

            return Lns;

        }



        public List<Line> SplitLines(List<Line> AllCurves)

        {

            List<Line> newCurves = new List<Line>();

            for (int i = 0; i < AllCurves.Count; i++)

            {

                List<double> tParams = new List<double>();

                var crv1 = new Line(AllCurves[i].From, AllCurves[i].To);



                for (int j = 0; j < AllCurves.Count; j++)

                {

                    if (i != j)

                    {

                        var crv2 = new Line(AllCurves[j].From, AllCurves[j].To);

                        double @as, aa;

                        // Uses tolerance 0.01 and finite segments, so only crossings within both
                        // segments count, and @as is the parameter on line i. Two lines crossing
                        // at their midpoints each get t=0.5 and become four segments. A line
                        // touched only at its own end gets t=0 or 1 and stays whole.
                        if (Intersection.LineLine(crv1, crv2, out @as, out aa, 0.01, true))

                        { tParams.Add(@as); }

                    }

                }

                if (tParams.Count > 0)

                {

                    // Distinct removes exact repeats when several lines cross at one point. Values
                    // that are nearly but not exactly equal survive and give very short pieces.
                    List<double> t1 = tParams.Distinct().Select(t1 => t1).ToList();

                    newCurves.AddRange(SplitLine(crv1, t1));

                }

                else { newCurves.Add(AllCurves[i]); }

            }

            return newCurves;

        }



        // Minimum length accepted and removing small curves

        public List<Line> RmveShrtSgmts(List<Line> AllCurves)

        {

            // Pieces of length 0.001 or less are dropped. This threshold is separate from the 0.01
            // intersection tolerance.
            return AllCurves.Where(l => l.Length > 0.001).ToList();

        }



        public List<Line> ReDupCrv(List<Line> AllCurves)

        {

            List<Line> NonDup = AllCurves.ToList();

            var seen = new HashSet<string>();

            var unq = new List<Line>();



            foreach (Line ln in NonDup)

            {

                Point3d[] p = new[] { ln.From, ln.To };

                // The three swaps order the end points the same way whichever direction the line
                // was drawn in, so A→B and B→A give the same line and the same key.
                if (p[0].X > p[1].X) { Array.Reverse(p); }

                if (p[0].Y > p[1].Y) { Array.Reverse(p); }

                if (p[0].Z > p[1].Z) { Array.Reverse(p); }

                Line ln1 = new Line(p[0], p[1]);



                // The key is the text of the points at 25% and 75% along the ordered line. Only
                // the first line with a given key is kept, in its reordered direction.
                if (seen.Add($"{(ln1.From + (ln1.Direction * 0.25)).ToString()}-" +

                        $"{(ln1.From + (ln1.Direction * 0.75)).ToString()}"))

                {

                    unq.Add(ln1);

                }

            }



            //REDIVIDE



            List<Line> reDu = new List<Line>();

            // Splitting runs on the deduplicated lines, and then pieces of 0.001 or less are
            // removed.
            reDu.AddRange(RmveShrtSgmts(SplitLines(unq)));



            return reDu;

        }





        //// Unique Pts from Boundaries, Points (StartPts)

        public List<Point3d> UnqPtLsFrCr(List<Line> ReDuCrs)

        {

            var seen = new HashSet<string>();

            var unq = new List<Point3d>();



            foreach (Line ln in ReDuCrs)

            {

                // Points are keyed by the text of their Round(4) value, but the unrounded point of
                // the first occurrence is the one kept. Nodes therefore follow the order in which
                // line ends first appear, From before To.
                Point3d lnminus = ln.From.Round(4);

                string aln = lnminus.ToString();

                if (seen.Add(aln))

                { unq.Add(ln.From); }

                lnminus = ln.To.Round(4);

                aln = lnminus.ToString();

                if (seen.Add(aln))

                { unq.Add(ln.To); }

            }



            return unq;

        }



        public void CalcRegions(List<Line> Cells, out List<List<int>> RegionTopologies, out List<Polyline> RegionCurves, out List<Line> UnqCrvs, out List<Point3d> Nodes, out List<List<int>> Edges, out List<int> Boundary)

        {

            List<Line> ReDuCrs = new List<Line>();

            ReDuCrs.AddRange(ReDupCrv(Cells));



            UnqCrvs = ReDuCrs;



            List<Point3d> ReDuPts = new List<Point3d>();

            ReDuPts.AddRange(UnqPtLsFrCr(ReDuCrs));

            Nodes = ReDuPts;



            List<List<int>> edges = new List<List<int>>();

            Edges = edges;



            // Node indices are found by text match on points rounded to 4 decimals, as ReDuPts was
            // made. Each line end must match an entry in ReDuPts.
            List<string> xyzaPt = ReDuPts.Select(p => p.Round(4).ToString()).ToList();



            foreach (Line itm in ReDuCrs)

            {

                string xyza = itm.From.Round(4).ToString();

                string xyzb = itm.To.Round(4).ToString();



                // edges[k] holds the node indices of ReDuCrs[k], so edge order follows line order.
                edges.Add(new List<int>() { xyzaPt.IndexOf(xyza), xyzaPt.IndexOf(xyzb) });

            }



            // One neighbour list per node. A node joined to another by two pieces lists that
            // neighbour twice, until Distinct removes the repeat below.
            List<List<int>> connectedEdges = ReDuPts.Select(m => new List<int>()).ToList();



            for (int i = 0; i < ReDuCrs.Count; i++)

            {

                connectedEdges[edges[i][0]].Add(edges[i][1]);

                connectedEdges[edges[i][1]].Add(edges[i][0]);

            }



            // Postions of Plane xy

            Vector3d Vx = new Vector3d(1, 0, 0);

            var Vy = new Vector3d(0, 1, 0);

            // Neighbours are ordered by VectorAngle measured in this plane, counterclockwise from
            // +X through a full turn. For a node with neighbours to the north, east and west, the
            // order is east, north, west. Height differences play no part in the order.
            var Wxy = new Rhino.Geometry.Plane(new Point3d(0, 0, 0), Vx, Vy);



            // find edges from all nodes sort by angle otherwise do not change the order to find edges on the other side of cell's boundary

            List<List<int>> SortedConnectedEdges = ReDuPts.Select((t, Si) =>

                connectedEdges[Si].OrderBy(a =>

                    Vector3d.VectorAngle(Vx, ReDuPts[a] - t, Wxy)).ToList()).Select(source =>

                source.Distinct().ToList()).ToList();



            // create wedges from sorted egdes

            List<List<int>> wedgeList = new List<List<int>>();



            // A node whose neighbours are n0..nk-1 in angular order gives k wedges (n[j-1], node,
            // n[j]), and the last one wraps to (n[k-1], node, n0). A node with one neighbour a
            // gives (a, node, a), which lets a face turn back at a dead end. A node with no
            // neighbours gives no wedges.
            for (int i = 0; i < SortedConnectedEdges.Count; i++)

            {

                for (int j = 1; j <= SortedConnectedEdges[i].Count; j++)

                {

                    wedgeList.Add(new List<int>()

                    {

                        SortedConnectedEdges[i][(j - 1) % SortedConnectedEdges[i].Count],

                        i,

                        SortedConnectedEdges[i][j % SortedConnectedEdges[i].Count]

                    });

                }

            }





            // sort wedges

            List<List<int>> ctLS = wedgeList.OrderBy(a => a[0]).ThenBy(a => a[1]).ToList();



            // find cells

            List<List<int>> Regions1 = new List<List<int>>();

            RegionTopologies = new List<List<int>>();



            // Each pass pulls wedges into one face until none remain, and every wedge is removed
            // once, so it lands in exactly one face.
            while (ctLS.Count > 0)

            {

                List<List<int>> cellList = new List<List<int>>();

                List<int> CurrentWedge = ctLS[0];

                ctLS.RemoveAt(0);



                while (true)

                {

                    cellList.Add(CurrentWedge);



                    if (cellList[0][0] == cellList[cellList.Count - 1][1] &&

                        cellList[0][1] == cellList[cellList.Count - 1][2])

                    {

                        break;

                    }



                    // After wedge (a,b,c), the face continues with the wedge that starts (b,c):
                    // arriving at c from b, it turns to the neighbour after b around c. The loop
                    // stops when the last wedge ends with the first wedge's opening pair, that is,
                    // when the face returns to its starting edge.
                    int ipos = ctLS.FindIndex(c => c[0] == CurrentWedge[1] && c[1] == CurrentWedge[2]);



                    CurrentWedge = ctLS[ipos];

                    ctLS.RemoveAt(ipos);

                }



                // The face's nodes are the middle entries of its wedges, in reverse order.
                List<int> cells1 = cellList.Select(s => s[1]).ToList(); cells1.Reverse();

                Regions1.Add(new List<int>(cells1)); cells1.Clear();

            }



            // Filtering the cells (Cell Boundaries)

            List<Polyline> RegionPs = new List<Polyline>();

            Boundary = new List<int>();

            // bCt starts at 0, so Boundary stays empty when no face has a positive sum. When the
            // lines form several separate groups, only the single largest clockwise face is kept.
            double bCt = 0;



            foreach (List<int> itm in Regions1)

            {

                List<Point3d> RegionPts = new List<Point3d>();



                double pCt = 0;

                for (int i = 0; i < itm.Count; i++)

                {

                    RegionPts.Add(ReDuPts[itm[i]]);



                    // Sums (x[i+1]-x[i])·(y[i+1]+y[i]) around the face, which equals minus twice
                    // its signed XY area. For the unit square listed (0,0),(1,0),(1,1),(0,1), the
                    // terms are 0, 0, -2 and 0, so pCt = -2: counterclockwise faces come out
                    // negative.
                    pCt += (ReDuPts[itm[(i + 1) % itm.Count]].X - ReDuPts[itm[i]].X) *

                           (ReDuPts[itm[(i + 1) % itm.Count]].Y + ReDuPts[itm[i]].Y);

                }



                // keeping only boundaries not cells

                RegionPts.Add(RegionPts[0]);

                // Faces with a negative sum are cells. A face whose sum is 0, such as a dangling
                // line traced out and back, is neither a cell nor the boundary.
                if (pCt < 0)

                {

                    RegionPs.Add(new Polyline(RegionPts));

                    RegionTopologies.Add(itm);

                }

                // The largest face traced the other way round is the outer boundary.
                else if (pCt > bCt)

                {

                    bCt = pCt;

                    Boundary = itm;

                }

            }



            // keeping only boundaries not cells

            List<Polyline> RegionCTs = new List<Polyline>();

            RegionCTs.AddRange(RegionPs);



            Regions1.Clear();



            RegionCurves = RegionCTs;

        }



        protected override Bitmap Icon => Resources.CelloLine;



        public override Guid ComponentGuid => new Guid("0A979EB8-CDCE-4744-8465-75E59B8627E7");

    }

}
