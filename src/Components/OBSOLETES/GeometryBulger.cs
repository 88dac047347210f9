/*
 * Holds two Grasshopper components. The first pushes one point away from a list of attractor
 * points by summing per-attractor forces of strength over distance, scales the sum by a fixed gain
 * and can flatten it to world XY; it outputs the vector and the moved point. The second labels
 * geometry with index dots. In each solve iteration it records bounding-box centres, index numbers
 * and a colour pair into parallel per-iteration lists that BeforeSolveInstance clears, and the
 * viewport drawing and baking walk those lists together. Its colours come from a Random that is
 * reseeded each solution from a seed taken from the canvas position.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Heteroptera.Components.OBSOLETES
{
    public class GeometryBulger_OBSOLETE : Heteroptera_Component
    {
        public GeometryBulger_OBSOLETE()
          : base("Bulger", "Bulge set of points by some Bulger points\n" + "Transforming Vectors are generated in 3 dimensional space by default, but Right-click to choose [Planar] mode to generate them in xy plane.")
        {
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.c_Jellum; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{edd7d08a-7937-4adf-b7e8-6506fba733bc}"); }
        }


        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            // The "fito" setting is the planar flag, defaulting to false, which gives
            // three-dimensional output.
            Menu_AppendItem(menu, "Planar", Lingoba, true, GetValue("fito", false)).ToolTipText = "Generate items in Phi Plane";
        }

        public void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("fito");
            SetValue("fito", !GetValue("fito", false));
            ExpireSolution(true);
        }

        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Particle", "P", "Particle to create tensor from", GH_ParamAccess.item);
            pManager.AddPointParameter("Bulger", "J", "Bulger Points that must use as Daemon source", GH_ParamAccess.list);
            pManager.AddNumberParameter("Strength", "S", "The effect strength", GH_ParamAccess.list, new[] { 0.8 });
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vector", "V", "Tensor that can be used as transforming vector");
            pManager.Register_PointParam("Result Points", "P", "P+V");
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<double> strengths = new List<double>();
            Point3d particle = new Point3d();
            List<Point3d> bulger = new List<Point3d>();
            // The message is refreshed on every iteration from the same stored flag that decides
            // the flattening further down.
            Message = GetValue("fito", false) ? "Planar" : "Three-Dimensional";
            da.GetData(0, ref particle);
            da.GetDataList(1, bulger);
            da.GetDataList(2, strengths);

            // Pads strengths with the last value so that strengths[i] below stays in range for
            // every attractor.
            while (strengths.Count < bulger.Count)
            {
                strengths.Add(strengths.Last());
            }

            // Each attractor is paired with its strength, so identical attractors each contribute.
            var dictionary = bulger.Select((p, i) => new KeyValuePair<Point3d, double>(p, strengths[i])).ToList();

            Vector3d sumvector = new Vector3d(0, 0, 0);

            foreach (var p in dictionary)
            {
                // This vector runs from the attractor to the particle, so each force pushes the
                // particle away. Dividing by the squared length leaves a magnitude of strength
                // over distance. An attractor sitting on the particle has zero length and divides
                // by zero.
                Vector3d fromtovector = particle - p.Key;
                Vector3d forcevector = fromtovector / Math.Pow(fromtovector.Length, 2);
                forcevector *= p.Value;
                sumvector += forcevector;
            }

            // This gain is applied to the summed force: one attractor 2 units away with strength
            // 0.8 gives 0.8 / 2 = 0.4, which is scaled to 8.
            double magnet = 20;

            Vector3d finalvector = sumvector * magnet;

            if (GetValue("fito", false))
            {
                // Planar mode drops the world Z component, not a component relative to some plane.
                // The vector is not rescaled, so its length shrinks.
                finalvector.Z = 0;
            }

            da.SetData(0, finalvector);
            da.SetData(1, (finalvector + particle));
        }
    }


    public class Network_GeoEnum_OBSOLETE : Heteroptera_Component
    {
        #region Fields

        /// <summary>
        /// Dot fill colours, one entry per solve iteration.
        /// </summary>
        private List<System.Drawing.Color> _colist;
        /// <summary>
        /// Text colours, either black or white, chosen against the matching fill colour.
        /// </summary>
        private List<System.Drawing.Color> _forcolo;
        /// <summary>
        /// Index numbers drawn on the dots, one inner list per iteration.
        /// </summary>
        private List<List<int>> _intlist;
        /// <summary>
        /// Bounding-box centres where the dots go, aligned item for item with the numbers of the
        /// same iteration.
        /// </summary>
        private List<List<Point3d>> _plist;
        private Random _ran;
        /// <summary>
        /// Seed taken from the canvas position in Read; it stays 0 for a component that was never
        /// read from a file.
        /// </summary>
        private int _seed;

        /// <summary>
        /// Cached copy of the stored "branchID" setting, refreshed when the menu opens and before
        /// each solution.
        /// </summary>
        private bool branchID;
        #endregion Fields
        #region Constructors

        public Network_GeoEnum_OBSOLETE()
            : base("Enumerator", "Enumerate  geometric objects")
        {
        }

        #endregion Constructors
        #region Properties

        /// <summary>
        /// Each read draws a new channel value from 0 to 254, because the upper bound of Next is
        /// exclusive.
        /// </summary>
        private int Rand { get { return _ran.Next(255); } }

        public override BoundingBox ClippingBox
        {
            get
            {
                // Because the box is empty, the dots add nothing to the viewport's clipping
                // bounds.
                return BoundingBox.Empty;
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.pointnumber; }
        }

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("24e502a0-3513-4f9c-9682-ea039e212471");
            }
        }

        #endregion Properties

        #region Methods
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Refreshes the field before the menu is built, so the check mark and the toggle in
            // Bipolariom work from the same value.
            branchID = GetValue("branchID", false);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Branch Index", Bipolariom, true, branchID).ToolTipText = "If enabled, it display the index of branch, otherwise showing the index of items in each branch";
        }

        public void Bipolariom(object sender, EventArgs e)
        {
            RecordUndoEvent("options");
            
            // Flips the cached value instead of rereading the setting, which depends on the menu
            // having refreshed it.
            SetValue("branchID", !branchID);
            ExpireSolution(true);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Object", "G", "List of geometric objects", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntegerParam("Numbers", "N", "The list of index numbers of the input objects", GH_ParamAccess.list);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            var loc = Attributes.Pivot;
            // Packs the pivot into one integer: a pivot at (10, 20) gives 20 * 1000 + 10 = 20010,
            // so components at different canvas positions usually get different colour sequences.
            // The pivot is read before base.Read runs.
            _seed = (int)((loc.Y * 1000) + loc.X);
            return base.Read(reader);
        }

        protected override void BeforeSolveInstance()
        {
            branchID = GetValue("branchID", false);
            Message = branchID ? "Branches" : "Items";

            // Fresh lists each solution make them hold exactly one entry per iteration of this
            // run, so they index together when drawing and baking.
            _intlist = new List<List<int>>();
            _colist = new List<System.Drawing.Color>();
            _forcolo = new List<System.Drawing.Color>();
            _plist = new List<List<Point3d>>();

            // Reseeding with the same seed makes the colour sequence, and so each iteration's
            // colour, repeat across recomputations.
            _ran = new Random(_seed);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Grasshopper.Kernel.Types.GH_GeometricGooWrapper> tubes = new List<Grasshopper.Kernel.Types.GH_GeometricGooWrapper>();
            DA.GetDataList(0, tubes);

            // Each object's dot sits at the centre of its bounding box.
            _plist.Add(tubes.Select(i => i.Boundingbox.Center).ToList());
            // Branch mode labels every object with the iteration index, and item mode labels it
            // with its position: three objects in iteration 2 give [2, 2, 2] or [0, 1, 2].
            List<int> z = branchID ? Enumerable.Repeat(DA.Iteration, tubes.Count).ToList() : Enumerable.Range(0, tubes.Count).ToList();
            _intlist.Add(z.ToList());
            // The first iteration is black. Later ones call Rand three times for red, green and
            // blue, and FromArgb with three values makes an opaque colour.
            var c = DA.Iteration > 0 ? System.Drawing.Color.FromArgb(Rand, Rand, Rand) : System.Drawing.Color.Black;
            _colist.Add(c);
            // Picks readable text: black on fills brighter than 0.5 and white otherwise, so the
            // black first iteration gets white text.
            _forcolo.Add(c.GetBrightness() > 0.5 ? System.Drawing.Color.Black : System.Drawing.Color.White);
            DA.SetDataList(0, z);
        }


        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            base.DrawViewportMeshes(args);

            // A locked component draws no dots.
            if (Locked) return;
            enumitems(args.Display);
        }

        private void enumitems(Rhino.Display.DisplayPipeline argsDisplay)
        {
            // When the component is selected, every dot uses the document's selected preview
            // colour instead of its iteration colour; the text colour stays per iteration.
            var pColor = OnPingDocument().PreviewColourSelected;
            var sel = Attributes.Selected;
            for (int g = 0; g < _intlist.Count; g++)
            {
                var pts = _plist[g];
                var numbers = _intlist[g];
                for (int i = 0; i < _intlist[g].Count; i++)
                {
                    argsDisplay.DrawDot(pts[i], numbers[i].ToString(), sel ? pColor : _colist[g], _forcolo[g]);
                }
            }
        }

        /// <summary>
        /// Walks the lists the same way as enumitems, but each dot shows its iteration index g
        /// instead of the stored number.
        /// </summary>
        private void enumbranch(Rhino.Display.DisplayPipeline argsDisplay)
        {
            var pColor = OnPingDocument().PreviewColourSelected;
            var o = Attributes.Selected ? Enumerable.Repeat(pColor, _colist.Count).ToList() : _colist;
            for (int g = 0; g < _intlist.Count; g++)
            {
                var pts = _plist[g];
                var numbers = _intlist[g];
                for (int i = 0; i < _intlist[g].Count; i++)
                {
                    argsDisplay.DrawDot(pts[i], g.ToString(), o[g], _forcolo[g]);
                }
            }
        }

        public override void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> objIds)
        {
            string lname = "Point_Numbers";
            // Reuses the "Point_Numbers" layer when it exists and creates it otherwise, taking the
            // index that Add returns.
            int lID = doc.Layers.FindName(lname)?.Index ?? doc.Layers.Add(lname, System.Drawing.Color.CornflowerBlue);
            for (int g = 0; g < _intlist.Count; g++)
            {
                System.Drawing.Color c = _colist[g];
                // Each iteration's dots are baked with that iteration's fill colour as the object
                // colour, on that layer. The ids of all added dots go into objIds.
                var att = new Rhino.DocObjects.ObjectAttributes()
                {
                    ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject,
                    ObjectColor = c,
                    PlotColorSource = Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromDisplay,
                    LayerIndex = lID
                };
                for (int i = 0; i < _intlist[g].Count; i++)
                {
                    objIds.Add(doc.Objects.AddTextDot(_intlist[g][i].ToString(), _plist[g][i], att));
                }
            }
        }
        #endregion Methods


    }
}
