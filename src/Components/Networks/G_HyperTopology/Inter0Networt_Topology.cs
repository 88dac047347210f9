/*
 * Keeps a layered graph of internodes in G and shows it as a diagram. A solve either toggles one
 * pending connection (NewTC) in G, or rebuilds or validates G from the input Layers, points,
 * internode tree and tags. It then writes the node and connection trees, and lines between the
 * given points. When a rectangle is supplied, DrawOn lays out the layers as columns and draws
 * curves for the connections. Menu choices are stored with SetValue keys. Connection endpoint
 * pairs are saved in Write, and Read hands them back once through Consist for the next graph built
 * from layer sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Networks.G_HyperTopology
{
    public class Inter0Networt_Topology : Heteroptera_Component
    {
        public static double Pi = Math.PI;
        /// <summary>
        /// Set by Reset and cleared in SolveInstance after G has been rebuilt from the internode
        /// input.
        /// </summary>
        public bool _Reset;
        public bool Linear;
        /// <summary>
        /// Recomputed from G on every solve; Liner and DrawOn read it to draw each connection.
        /// </summary>
        public List<Tuple<InterNode, InterNode, TC>> HyperConnections = new List<Tuple<InterNode, InterNode, TC>>();
        public List<List<string>> tags = new List<List<string>>();
        /// <summary>
        /// When non-null, the next solve only toggles this connection in G and reads no inputs.
        /// </summary>
        public TC NewTC;
        public GraphNet G;
        public List<TC> Cons = new List<TC>();
        /// <summary>
        /// Node count per layer, in layer order; it drives validation of points and tags and the
        /// column layout.
        /// </summary>
        public List<int> Layers = new List<int>();
        /// <summary>
        /// Kept as a field because Liner reads it. A toggle solve does not reread it, so the last
        /// solve's points are used.
        /// </summary>
        private GH_Structure<GH_Point> pointTree;
        private string _mod;
        List<string> bb = new List<string>(){ "BT", "Center", "Top" };
        /// <summary>
        /// Null until first read, then caches the stored "live" value.
        /// </summary>
        private bool? _live;

        /// <summary>
        /// Member names become menu labels and are parsed back from Mod in DrawOn, so labels and
        /// names must match.
        /// </summary>
        private enum Adjust
        {
            Fixed,
            Top,
            Center,
            Bottom,
            Stretch,
        }

        public Inter0Networt_Topology() : base("InterTopologyComponent", "Topology of connected nodes of different branches") { G = new GraphNet(); }
        protected override System.Drawing.Bitmap Icon { get { return Resources.MultiTOPO; }}
        #region Properties and Variables Declaration

        public override Guid ComponentGuid { get { return new Guid("{35e18f5c-e3ed-4fda-95c5-4ec473b288f2}"); }}

        /// <summary>
        /// Forces the next solve to rebuild G from the internode input even when Live is off.
        /// </summary>
        private void Reset()
        {
            _Reset = true;
            ExpireSolution(true);
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Reset !!!", (o, k) => Reset());
            #region Live
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Live", Menu_Clicked, true, GetValue("live", false)).ToolTipText="Auto-responsible to PIT change";
            #endregion
            #region Adjust

            Menu_AppendSeparator(menu);
            // Skip(1) leaves Fixed, the first member, out of the menu; it applies only if already
            // stored as the mode.
            foreach (var item in HeteropteraExtensions.GetNames<Adjust>().Skip(1))
                Menu_AppendItem(menu, item, Menu_adjust, true, Mod == item);
            #endregion

            Menu_AppendSeparator(menu);
            #region Linear/Arcy

            Menu_AppendItem(menu, "Linear", Menu_Clicked, true, GetValue("linear", false)).ToolTipText = "Switches between linear or curvy style";
            #endregion
            #region Arc

            Menu_AppendItem(menu, "Homo-branch Arc", Menu_mod, true, GetValue("Arcobreanch", true)).ToolTipText = Resources.InterTopology_AppendAdditionalMenuItems_Draws_arc_for_connection_within_a_branch__intra_connections_;
            #endregion
            #region Up sise down

            Menu_AppendItem(menu, "Upside-Down", Menu_mod, true, GetValue("UD", false)).ToolTipText = "Makes points ordered up to down";
            #endregion
        }

        private void Menu_adjust(object sender, EventArgs e)
        {
            RecordUndoEvent("Mode");
            // The item's text becomes the mode and must equal an Adjust name, or Enum.Parse in
            // DrawOn throws.
            Mod = sender.ToString();
            ExpireSolution(true);
        }

        private void Menu_mod(object sender, EventArgs e)
        {
            RecordUndoEvent("Mode");
            // The first three letters tell "Homo-branch Arc" from "Upside-Down". Any other label
            // changes nothing but still expires the solution.
            switch (sender.ToString().Substring(0, 3))
            {
                case "Hom":
                    SetValue("Arcobreanch", !GetValue("Arcobreanch", true));
                    break;
                case "Ups":
                    SetValue("UD", !GetValue("UD", false));
                    break;
            }
            ExpireSolution(true);
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            // Only the "Linear" item matches here; every other item sent to this handler, such as
            // Live, flips Live.
            if (sender.ToString() == "Linear")
            {
                RecordUndoEvent("linear Mode");
                SetValue("linear", !GetValue("linear", false));
            }
            else
            {
                RecordUndoEvent("Live Mode");
                Live = !Live;
            }
            ExpireSolution(true);
        }

        public override void CreateAttributes() => m_attributes = new AttInterTopology(this);

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Layers", "", "A list of numbers representing the size of each layer (Branch)", GH_ParamAccess.list);
            pManager.AddPointParameter("Points", "", "Optional points as Data-tree corresponding to layers", GH_ParamAccess.tree);
            pManager.AddParameter(ParamTopo.Param_INN());
            pManager.AddRectangleParameter("Rect", "", "Rectangle frame to fit diagram within the viewport frame", GH_ParamAccess.item);
            pManager.AddTextParameter("Tags", "", "Strings as items' tag", GH_ParamAccess.tree);
            // Every input is optional, so the layer sizes can come from Layers, Points or Tags
            // alone.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(ParamTopo.Param_INN());
            pManager.RegisterParam(ParamTopo.Param_IEN());
            pManager.Register_LineParam("Lines", "", "Connection lines");
            pManager.Register_PointParam("Points", "", "Remap points branched within the frame", GH_ParamAccess.tree);
            pManager.Register_CurveParam("Curves", "", "Remap connections within the rectangle frame ", GH_ParamAccess.list);
        }

        private List<int> statistics(IEnumerable<GH_Path> paths)
        {
            // Groups paths by their second-to-last index and counts each group; paths
            // {0;0},{0;1},{1;0} give counts 2 and 1. Each path needs at least two indices, or
            // a[a.Length - 2] fails.
            Dictionary<int, int> dic = paths.GroupBy(i => { int[] a = i.Indices; return a[a.Length - 2]; }).ToDictionary(i => i.Key, i => i.Count());
            return dic.Values.ToList();
        }

        /// <summary>
        /// Reads the menu flag before each solve so DrawOn uses the current style.
        /// </summary>
        protected override void BeforeSolveInstance() => Linear = GetValue("linear", false);

        public string Mod
        {
            // Falls back to the stored "MODE" value, or "Center" when none is stored, and caches
            // it.
            get { return _mod ?? (_mod = GetValue("MODE", "Center")); }
            set
            {
                _mod = value;
                SetValue("MODE", value);
            }
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A toggle solve skips input reading but still writes the outputs below from the
            // edited G.
            if (NewTC != null)
            {
                if (G == null) return;

                RecordUndoEvent("Connection");
                if (!G.Add(NewTC)) //Add() gives false if  NewTC is already added but then we can remove  it.
                    G.Remove(NewTC);

                NewTC = null;
            }
            else
            {
                DA.GetDataTree(1, out pointTree);
                DA.GetDataTree(4, out GH_Structure<GH_String> textTree);
                bool havePointpool =  pointTree.Any();
                // Without Reset or Live, G from the previous solve is kept, so connections edited
                // by hand outlive input changes.
                if (_Reset || Live)
                {
                    DA.GetDataTree(2, out GH_Structure<GH_Internode> INNs);
                    G = INNs.ToGraph();
                    Layers = statistics(INNs.Paths);
                    _Reset = false;
                }
                // The tags are stored only once they pass the checks below (until then there are
                // none): the attributes draw one under each node.
                var textTags = textTree.Any() ? textTree.Branches.Select(b => b.Select(i => i.Value).ToList()).ToList() : new List<List<string>>();
                tags.Clear();

                if (G.Count > 0)
                {
                    // A non-empty G needs point branches sized like Layers, branch by branch:
                    // Layers [3,2] needs branches of 3 and 2 points. A mismatch stops the solve
                    // before any output is set.
                    if (havePointpool && !Layers.SequenceEqual(pointTree.Branches.Select(i => i.Count)))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The number of back nodes does not match the structure.");
                        return;
                    }
                    // Mismatched tags also end the solve, but with a warning, and tags stays
                    // empty.
                    if (textTags.Any() && !Layers.SequenceEqual(textTags.Select(i=>i.Count)))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The number of tags does not match the structure.\nTags: "+ (textTags.Select(i=>i.Join("|")).Join("\n") + "\n\nLayers: " + Layers.JoinToString(" - ")));
                        return;
                    }
                }
                else
                {
                    // With an empty G the layer sizes come from points first, then tags, and only
                    // then from the Layers input.
                    if (havePointpool)
                        Layers = pointTree.Branches.Select(i => i.Count).ToList();
                    else if (textTags.Any())
                        Layers = textTags.Select(i => i.Count).ToList();
                    else
                    {
                        Layers.Clear();
                        DA.GetDataList(0, Layers);
                    }
                    // Consist yields the connections read from file only once, so only the first
                    // graph built this way gets them.
                    G = new GraphNet(Layers, Consist);
                }
                tags = textTags;
            }
            DA.SetDataTree(0, G.GetPIT());
            DA.SetDataTree(1, G.GetCIT());
            HyperConnections = G.GetInterCons();
            // Lines need input points, because Liner takes each endpoint from pointTree by node
            // Level and Index.
            if (pointTree.Any())
                DA.SetDataList("Lines", HyperConnections.Select<Tuple<InterNode, InterNode, TC>, Line>(Liner));
            Rectangle3d rec = default;
            // Without a rectangle the solve ends here, and the Points and Curves outputs stay
            // unset.
            if (!DA.GetData(3, ref rec)) return;
            var plots = DrawOn(rec);
            DA.SetDataTree(3, plots.Item1);
            DA.SetDataList(4, plots.Item2);
        }

        private Tuple<DataTree<Point3d>, List<Curve>> DrawOn(Rectangle3d rec)
        {
            // Moves the base plane origin to the world origin, so the X and Y intervals below read
            // as coordinates measured from it.
            rec.RecenterPlane(Point3d.Origin);
            int totalLayer = Layers.Count;
            // Three or more layers split the width into equal gaps: 5 layers over width 8 give
            // columns 2 apart. Fewer than three use the full width, so 2 layers sit at both edges.
            double width = totalLayer < 3 ? rec.Width : rec.Width / (totalLayer - 1);
            var tree = new DataTree<Point3d>();
            // The vertical step comes from the largest layer, so every non-stretched layer uses
            // the same spacing; with no layer above one node there is no step.
            var maxHeightDis = Layers.Any(l => l > 1) ? rec.Height / (Layers.Max() - 1) : 0;
            bool UD = GetValue("UD", false);
            for (int c = 0; c < totalLayer; c++)
            {
                List<Point3d> pts = new List<Point3d>();
                int layer = Layers[c];
                double x = c * width + rec.X.T0;
                // Height a non-stretched layer takes: 3 nodes at step 2 span 4.
                double span = (layer - 1) * maxHeightDis;
                var mode = (Adjust)Enum.Parse(typeof(Adjust), Mod);

                double h = 0;
                switch (mode)
                {
                    // Stretch spreads each layer over the full height with its own step; a single
                    // node sits at the vertical centre.
                    case Adjust.Stretch:
                        if (layer == 1)
                        {
                            pts.Add(new Point3d(x, rec.Center.Y, 0));
                            break;
                        }
                        var stretch_dis = rec.Height / (layer - 1);
                        for (int r = 0; r < layer; r++)
                            pts.Add(new Point3d(x, rec.Y.T0 + r * stretch_dis, 0));
                        break;
                    case Adjust.Top:
                        // Top ends the column at the upper edge: T1 = 10 and span 4 give nodes at
                        // 6, 8, 10.
                        h = rec.Y.T1 - span;
                        break;
                    case Adjust.Bottom:
                        h = rec.Y.T0;
                        break;
                    case Adjust.Fixed:
                        // Fixed starts every column at y = 0 of the recentred plane, whatever the
                        // rectangle's position.
                        h = 0;
                        break;
                    default:
                        // Center and any other unmatched mode centre the column: T0 = 0, height
                        // 10, span 4 give nodes at 3, 5, 7.
                        h = rec.Y.T0 + (rec.Height - span) / 2;
                        break;
                }
                if (mode != Adjust.Stretch)
                    for (int p = 0; p < layer; p++)
                        pts.Add(new Point3d(x, h + maxHeightDis * p, 0));

                // Reversing changes only which node gets which position, so node index 0 ends up
                // at the highest point.
                if (UD)
                    pts.Reverse();

                // One branch per layer, indexed by layer position, matching the branch order of
                // the point input.
                tree.AddRange(pts.ToList(), new GH_Path(c));
            }

            bool _Arc = GetValue("Arcobreanch", true);
            var curves = new List<Curve>();
            // The connection lines are built from this flat list, so point order runs layer by
            // layer.
            List<Point3d> list = tree.AllData();
            foreach (var hcon in HyperConnections)
            {
                Line line = hcon.Item3.ToLine(list);
                // Connections within one layer become arcs (or straight lines with Homo-branch Arc
                // off). Connections between layers become Bezier curves, or straight lines in
                // Linear mode.
                if (hcon.Item1.Level == hcon.Item2.Level)
                    curves.Add(_Arc ? Arcer(line).ToNurbsCurve() : line.ToNurbsCurve());
                else
                    curves.Add(Linear ? line.ToNurbsCurve() : Bezier(line));
            }
            return new Tuple<DataTree<Point3d>, List<Curve>>(tree, curves);
        }

        public bool Live
        {
            get
            {
                // Reads and caches the stored flag on first access.
                return _live ?? (bool)(_live = GetValue("live", false));
            }
            set
            {
                _live = value;
                SetValue("live",value);
            }
        }

        private Arc Arcer(Line line)
        {
            // Flipping puts the start at the lower end. With the +X start tangent, every
            // same-layer arc then bulges to the same side.
            if (line.Direction.Y < 0)
                line.Flip();
            return new Arc(line.From, Vector3d.XAxis, line.To);
        }

        static Curve Bezier(Line l)
        {
            var pts = new List<Point3d>() { l.From, l.To};
            // Point3d sorting compares X first, so a is the left end and dir is half the
            // horizontal gap. For a = (0,0), b = (4,2) the control points are (0,0), (2,0), (2,2),
            // (4,2), giving horizontal tangents at both ends.
            pts.Sort();
            var dir = Vector3d.XAxis * (pts[1].X - pts[0].X) / 2;
            var a = pts[0];
            var b = pts[1];
            pts = new List<Point3d>() {a,a+dir,b-dir,b };
            return NurbsCurve.Create(false, 3, pts);
        }

        private Line Liner(Tuple<InterNode, InterNode, TC> c)=>new Line(pointTree.Branches[c.Item1.Level][c.Item1.Index].Value,pointTree.Branches[c.Item2.Level][c.Item2.Index].Value);

        /// <summary>
        /// True when the node's level or index lies outside the current layer sizes.
        /// </summary>
        private bool Excess(InterNode a)=> a.Level >= Layers.Count || !(a.Index < Layers[a.Level]);

        #endregion
        #region Read and Write

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            int c = 0;
            var tcs = G?.Topology_Edge_Node ?? new List<TC>();
            // Stores the pair count, then each connection's A and B under "HCON" with a running
            // index 0, 1, 2, 3, which Read recovers as i*2 and i*2+1.
            writer.SetInt32("C.Count", tcs.Count);
            foreach (var con in tcs)
            {
                writer.SetInt32("HCON", c++, con.A);
                writer.SetInt32("HCON", c++, con.B);
            }
            return base.Write(writer);
        }

        List<TC> Consist
        {
            // Returns the stored list and clears it in one step, so a later call returns null.
            get { var _c = _consist; _consist = null; return _c; }
        }
        private List<TC> _consist;
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            int count = reader.GetInt32("C.Count");
            _consist = new List<TC>();
            for (int i = 0; i < count; i++)
            {
                var index = i * 2;
                // Only the two endpoints are saved, so each connection is rebuilt with -1 as its
                // first argument.
                _consist.Add(new TC(-1, reader.GetInt32("HCON", index), reader.GetInt32("HCON", index + 1)));
            }
            return base.Read(reader);
        }
        #endregion
    }
}
