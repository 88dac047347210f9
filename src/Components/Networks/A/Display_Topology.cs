/*
 * Lays out a network's nodes evenly around a circle and joins each connected pair with an arc, for
 * preview, baking and output. SolveInstance reads a neighbour matrix whose row count is the node
 * count. It builds one plane per node on the circle and one text plane per label outside it, then
 * maps every graph edge to an arc, falling back to a straight chord where no arc can be built.
 * Each arc is also turned into a Garc, a start, sweep and bounding rectangle in a scaled frame,
 * and sorted by sweep into Garclist or Straits. BeforeSolveInstance resets all of this state, and
 * the preview, bake and menu actions only read what the last solve left.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Runtime;

using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;

namespace Heteroptera.Components.Networks.A
{
    public class Display_Topology : Heteroptera_Component
    {
        #region Field

        /// <summary>
        /// Node planes, one per node in index order, with the origin on the circle and the X axis
        /// pointing outward along the radius.
        /// </summary>
        private List<Plane> plnas = new List<Plane>();

        #endregion

        #region Variable

        /// <summary>
        /// Maps each edge to its arc; ToDictionary throws if two edges compare equal.
        /// </summary>
        private Dictionary<TC, Arc> _arcdic;
        private Circle _c;
        private List<Curve> _Curvelist;
        private bool _eo;
        /// <summary>
        /// True only when a circle was supplied. Without one, baking and preview do nothing,
        /// although the layout still uses the default circle of radius 5.
        /// </summary>
        private bool _hascircle;
        private bool _hastag;
        /// <summary>
        /// Label planes, indexed like the nodes, set outside the circle and turned so the text
        /// reads left to right.
        /// </summary>
        private List<Plane> _locs;
        private List<Point3d> _nodes;
        private List<string> _tags;
        private List<TC> allcons;
        /// <summary>
        /// Diameter of the circle that every Garc is scaled into: 40 times the square root of the
        /// node count, e.g. 80 for 4 nodes.
        /// </summary>
        public float Forsize;

        public List<Garc> Garclist;
        public int Nn;
        /// <summary>
        /// Text height and back-node circle diameter: circle diameter divided by node count, times
        /// the text scale. A diameter of 10, 5 nodes and scale 1 give 2.
        /// </summary>
        public double Size;
        public List<TC> Straits;

        #endregion

        #region Instance

        public Display_Topology() : base("TopoDisplay", "Display a network connection topology" )
        {
        }

        #endregion

        #region Method

        protected override Bitmap Icon => Resources.topodisp;

        public override Guid ComponentGuid => new Guid("{e5c0836b-4b6c-4bba-96d7-b116925ce07e}");

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Bake only Items", BakeTexts);
        }

        private void BakeTexts(object sender, EventArgs e)
        {
            TextBaker();
        }

        public override void CreateAttributes()
        {
            m_attributes = new AttTopomap(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(ParamTopo.Param_NN());
            pManager.AddCircleParameter("Circle", "", "Circle to map into ", GH_ParamAccess.item);
            var tt = pManager.AddNumberParameter("T.Size", "", "Text Size", GH_ParamAccess.item);
            var ss = pManager.AddTextParameter("TagList", "", "Optional Text list", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager[tt].Optional = true;
            pManager[ss].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("BackNodes", "", "", GH_ParamAccess.list);
            pManager.AddCurveParameter("Curves", "", "", GH_ParamAccess.list);
            pManager.AddParameter(ParamTopo.Param_EN());
        }

        /// <summary>
        /// Cleared before each solution so that repeated runs don't pile up planes, arcs or Garcs.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            _eo = GetValue("EnableOut", false);
            _arcdic = new Dictionary<TC, Arc>();
            _nodes = new List<Point3d>();
            _locs = new List<Plane>();
            _tags = new List<string>();
            Forsize = 100;
            Garclist = new List<Garc>();
            Straits = new List<TC>();
            plnas = new List<Plane>();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DA.GetDataTree(0, out GH_Structure<GH_Integer> neigh);
            var nni = neigh.ToMatrix();
            // Each matrix row counts as one node.
            Nn = nni.Length;
            _c = new Circle(Plane.WorldXY, 5);
            // When input 1 is empty, GetData leaves _c at the default circle.
            _hascircle = DA.GetData(1, ref _c);
            var tscale = 1.0;
            DA.GetData(2, ref tscale);

            _hastag = DA.GetDataList(3, _tags);
            Size = _c.Diameter / Nn * tscale;
            var angleDivide = 2 * Math.PI / Nn;
            for (var i = 0; i < Nn; i++)
            {
                // WorldXY is rotated about the world Z axis, moved out by the radius along its
                // rotated X axis, then shifted to the centre. Only the circle's centre and radius
                // are used, so the nodes lie in a plane parallel to world XY.
                var a = i * angleDivide;
                var pln = Plane.WorldXY;
                pln.Rotate(a, pln.Normal);
                pln.Translate(pln.XAxis * _c.Radius);
                pln.Origin += _c.Center;
                plnas.Add(pln);
                // Measures the label that will be drawn, the tag for this index if there is one
                // and the index otherwise, to get its width and half its height.
                var bouy = new Text3d(_tags.Count > i ? _tags[i] : i.ToString(), Plane.WorldXY, Size).BoundingBox;
                var dis = bouy.Diagonal.X;
                var disy = bouy.Diagonal.Y / 2;
                Vector3d v;
                // Right half: the text starts 2·Size outside the node and is lowered by half its
                // height so that it centres on the radius.
                if (pln.XAxis.X > 0)
                {
                    v = pln.XAxis * Size * 2 - pln.YAxis * disy;
                }
                else
                {
                    // Left half: after the 180° turn the X axis points inward, so moving back by
                    // 2·Size plus the text width makes the text end 2·Size outside the node.
                    pln.Rotate(Math.PI, pln.Normal);
                    v = -pln.YAxis * disy - pln.XAxis * (Size * 2 + dis);
                }

                pln.Translate(v);
                _locs.Add(pln);
            }

            _nodes = plnas.Select(i => i.Origin).ToList();
            allcons = nni.ToGraph().Topology_Edge_Node;
            // Arcs can only be built now that every plane exists, because each edge indexes plnas
            // by its A and B.
            _arcdic = allcons.ToDictionary(i => i, i => Arcer(plnas[i.A], plnas[i.B]));
            _Curvelist = _arcdic.Select(Arc2Cruve).ToList();
            Forsize = 40f * (float) Math.Sqrt(Nn);

            foreach (var a in _arcdic.Keys)
            {
                var ele = _arcdic[a];
                var ga = new Garc(ele, _c, Forsize);
                // Sweep is in degrees. Arcs of 10 degrees or less go to Straits instead of
                // Garclist.
                if (ga.Sweep > 10)
                {
                    Garclist.Add(ga);
                }
                else
                {
                    Straits.Add(a);
                }
            }

            DA.SetDataList(0, plnas);
            DA.SetDataList(1, _Curvelist);
            DA.SetDataTree(2, allcons.ToCTree());
        }

        /// <summary>
        /// Converts the start and end directions to degrees in −180..180 and picks one, mapped into
        /// 0..360. If they differ by at most 180 it takes the larger, otherwise the smaller. So 30
        /// and 120 give 120, and 170 and −170 give 190.
        /// </summary>
        private static double Bang(Arc arc)
        {
            var sp = arc.StartPoint - arc.Center;
            var ep = arc.EndPoint - arc.Center;
            var a = Deg(Math.Atan2(sp.Y, sp.X));
            var b = Deg(Math.Atan2(ep.Y, ep.X));
            return Dfill(!(Math.Abs(a - b) > 180) ^ a > b ? b : a);
        }

        private static double Dfill(double d)
        {
            return d < 0 ? 360 + d : d;
        }

        private static double Deg(double r)
        {
            // Rounds to a tenth of a degree, e.g. π/3 gives 60.0.
            return Math.Round(r * Dd * 10) / 10;
        }

        private const double Dd = 180 / Math.PI;

        /// <summary>
        /// Returns the named layer's index, adding the layer when none is found.
        /// </summary>
        public static int Layerindex(string lana, RhinoDoc dd)
        {
            var index = dd.Layers.FindName(lana)?.Index ?? -1;
            if (index >= 0) return index;
            var r = new Layer { Name = lana };
            index = dd.Layers.Add(r);
            return index;
        }

        /// <summary>
        /// Uses a straight chord when the arc is invalid. This happens for diametrically opposite
        /// nodes, where the end point lies on the line of the start tangent.
        /// </summary>
        private Curve Arc2Cruve(KeyValuePair<TC, Arc> a)
        {
            if (!a.Value.IsValid)
            {
                return new Line(plnas[a.Key.A].Origin, plnas[a.Key.B].Origin).ToNurbsCurve();
            }

            return a.Value.ToNurbsCurve();
        }

        public static int Layerindex(string lana, Color color, RhinoDoc dd)
        {
            var index = dd.Layers.FindName(lana)?.Index ?? -1;
            if (index >= 0) return index;
            var r = new Layer { Name = lana, Color = color };
            index = dd.Layers.Add(r);
            return index;
        }

        public override void BakeGeometry(RhinoDoc doc, List<Guid> objIds)
        {
            if (!_hascircle) return;
            var att = new ObjectAttributes { LayerIndex = Layerindex("T-Connections", Color.DarkSlateGray, doc), };
            foreach (var cs in _Curvelist)
            {
                var id = Guid.Empty;
                new GH_Curve(cs).BakeGeometry(doc, att, ref id);
                objIds.Add(id);
            }

            // The attributes change only after the curves are baked, so the curves keep their
            // layer colour and only the circle is blue.
            att.ColorSource = ObjectColorSource.ColorFromObject;
            att.ObjectColor = Color.CornflowerBlue;
            var id2 = Guid.Empty;
            new GH_Circle(_c).BakeGeometry(doc, att, ref id2);
            objIds.Add(id2);

            var dotatt = new ObjectAttributes()
                { LayerIndex = Layerindex("T-Dot", Color.Goldenrod, doc), };
            var circatt = new ObjectAttributes()
                { LayerIndex = Layerindex("T-BackNodes", Color.Bisque, doc), };
            // Each node gets a dot labelled with its index and a circle of diameter Size.
            objIds.AddRange(_nodes.Select((t, i) => doc.Objects.AddTextDot(i.ToString(), t, dotatt)));
            objIds.AddRange(_nodes.Select(p => doc.Objects.AddCircle(new Circle(p, Size / 2), circatt)));
            if (!_hastag) return;
            var textatt = new ObjectAttributes { LayerIndex = Layerindex("T-Tag", Color.DarkSlateGray, doc), };
            // _locs[i] exists only for i below Nn, so only the first Nn tags are baked.
            objIds.AddRange(_tags.Take(_locs.Count).Select((t, i) => doc.Objects.AddText(new Text3d(t, _locs[i], Size), textatt)));
        }

        /// <summary>
        /// Bakes only the tags into the active document, with no check for a circle.
        /// </summary>
        private void TextBaker()
        {
            var doc = RhinoDoc.ActiveDoc;
            var textAtt = new ObjectAttributes { LayerIndex = Layerindex("T-Tag", Color.DarkSlateGray, doc) };
            for (var i = 0; i < Math.Min(_tags.Count, _locs.Count); i++)
            {
                doc.Objects.AddText(new Text3d(_tags[i], _locs[i], Size), textAtt);
            }
            textAtt.Dispose();
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Locked) return;
            if (!_hascircle) return;
            args.Display.DisplayPipelineAttributes.CurveThickness = 4;
            foreach (var c in _Curvelist)
            {
                args.Display.DrawCurve(c, Color.DarkSlateGray);
            }

            for (var i = 0; i < _nodes.Count; i++)
            {
                args.Display.DrawDot(_nodes[i], i.ToString(), Color.Goldenrod, Color.Black);
            }

            if (!_hastag) return;
            for (var i = 0; i < Math.Min(_tags.Count, _locs.Count); i++)
            {
                args.Display.Draw3dText(_tags[i], Color.DarkSlateGray, _locs[i], Size, "Arial");
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// The start tangent −XAxis points at the circle centre, so each connection bows inward
        /// toward the middle.
        /// </summary>
        private Arc Arcer(Plane a, Plane b)
        {
            var arc = new Arc(a.Origin, -a.XAxis, b.Origin);
            return arc;
        }

        public static double Pi = Math.PI;

        public struct Garc
        {
            public RectangleF Rect;
            public float Start;
            public float Sweep;

            private double Ang(Vector3d v)
            {
                var atan = Math.Atan2(v.Y, v.X) * 180 / Pi;
                if (atan < 0) atan += 180;
                return atan;
            }

            /// <summary>
            /// Start is the negated Bang angle and Sweep is the arc angle in degrees. Rect is the
            /// bounding square of the arc's full circle after scaling, with Y negated for a frame
            /// whose Y axis points down.
            /// </summary>
            public Garc(Arc a, Circle c, double size)
            {
                Start = -(float) Bang(a);
                Sweep = (float) a.AngleDegrees;
                // The product applies the translation first, then the scale. The circle's centre
                // lands on the origin and its radius becomes size/2, so radius 5 with size 80
                // scales by 8.
                var tr = Transform.Scale(Point3d.Origin, 1.0d / c.Radius * size / 2) *
                         Transform.Translation(Point3d.Origin - c.Center);
                a.Transform(tr);
                var bbox = new Circle(a).BoundingBox;
                Rect = new RectangleF((float) bbox.Min.X, (float) -bbox.Max.Y,
                    (float) bbox.Diagonal.X, (float) bbox.Diagonal.Y);
            }
        }

        #endregion
    }
}
