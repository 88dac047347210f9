/*
 * Draws each input point's list index as a coloured text dot in the viewport and can bake those
 * dots to a layer. Each solve iteration adds one list of points, its indices, a dot colour and a
 * contrasting text colour to parallel lists. BeforeSolveInstance clears these lists before the
 * iterations run. The random colour source is reseeded each solution from a seed taken from the
 * component's canvas position when the file is read. Drawing and baking both walk these lists with
 * the same i/j indices, so they must stay the same length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.OBSOLETES
{
    public class NetworkPointNumber_OBSOLETE : Heteroptera_Component
    {
        #region Fields

        /// <summary>
        /// Parallel per-iteration lists: indices, points, dot colours and text colours. Entry i of
        /// each belongs to solve iteration i.
        /// </summary>
        List<List<int>> _intlist;
        List<List<Point3d>> _plist;
        List<Color> _colist;
        List<Color> _forcolo;

        /// <summary>
        /// Set in Read from the canvas pivot; it stays 0 until then.
        /// </summary>
        int _seed;
        Random _ran;
        #endregion
        /// <summary>
        /// Gives one channel value in 0–254.
        /// </summary>
        int Rand => _ran.Next(255);

        public NetworkPointNumber_OBSOLETE() : base("PEnum", "Enumerate  lists of points") { }

        public override BoundingBox ClippingBox => BoundingBox.Empty;
        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.pointnumber;
        public override Guid ComponentGuid => new Guid("{c1f72ee0-666e-4cc2-a52a-5cdc499fe4a0}");

        protected override void RegisterInputParams(GH_InputParamManager pManager) => pManager.AddPointParameter("Points", "P", "List of points", GH_ParamAccess.list);

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) => pManager.Register_IntegerParam("Numbers", "N", "The list of index numbers of the input points", GH_ParamAccess.list);
        #region SolutionOptions

        public override bool Read(GH_IReader reader)
        {
            System.Drawing.PointF ptf = this.Attributes.Pivot;
            // For example, a pivot at (120, 40) gives a seed of 40*1000 + 120 = 40120.
            _seed = (int)(((ptf.Y * 1000) + ptf.X));
            return base.Read(reader);
        }

        protected override void BeforeSolveInstance()
        {
            _intlist = new List<List<int>>();
            _colist = new List<Color>();
            _forcolo = new List<Color>();
            _plist = new List<List<Point3d>>();
            // Reseeding with the same seed on every solution repeats the colour sequence, so dot
            // colours stay put between recomputes.
            _ran = new Random(_seed);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            var inp = new List<Point3d>();
            da.GetDataList(0, inp);
            _plist.Add(inp.ToList());
            var inds = Enumerable.Range(0, inp.Count).ToList();//indexes 
            _intlist.Add(inds.ToList());
            // The first iteration is drawn in black; later iterations each draw three random
            // channels.
            Color c = da.Iteration > 0 ? System.Drawing.Color.FromArgb(Rand, Rand, Rand) : System.Drawing.Color.Black;
            _colist.Add(c);
            // Picks readable text: black on bright dots (brightness above 0.5) and white on dark
            // ones.
            _forcolo.Add(c.GetBrightness() > 0.5 ? System.Drawing.Color.Black : System.Drawing.Color.White);

        
            da.SetDataList(0, inds);
        }
        #endregion

        #region Preview
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (this.Locked) return;
            // When the component is selected, all dots use the document's selection preview colour
            // in place of their own colour.
            var _osc = Grasshopper.Instances.DocumentEditor.Document.PreviewColourSelected;
            var slc = this.Attributes.Selected;
           // Dots are drawn in front of geometry and the depth mode is reset to Neutral
           // afterwards.
           args.Display.DepthMode = Rhino.Display.DepthMode.AlwaysInFront;
            for (int i = 0; i < _intlist.Count; i++)
                for (int j = 0; j < _intlist[i].Count; j++)
                    args.Display.DrawDot(_plist[i][j], _intlist[i][j].ToString(), slc ? _osc : _colist[i], _forcolo[i]);

            args.Display.DepthMode = Rhino.Display.DepthMode.Neutral;
        }

        public override void BakeGeometry(RhinoDoc doc, List<Guid> objIds)
        {
            string layerName = "Point_Numbers";
            var clayer = doc.Layers.FindName(layerName);

            // Reuses the "Point_Numbers" layer if it exists, otherwise creates it.
            var lind = clayer == null ? doc.Layers.Add(layerName, System.Drawing.Color.CornflowerBlue) : clayer.Index;

            for (int i = 0; i < _intlist.Count; i++)
            {
                var ln_color = _colist[i];
                // Each list's dots carry that iteration's dot colour as an object colour on the
                // shared layer.
                var attr = new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor =ln_color,
                    PlotColorSource=ObjectPlotColorSource.PlotColorFromDisplay,
                    LayerIndex=lind
                    
                
                };

                for (int j = 0; j < _intlist[i].Count; j++)
                {
                    objIds.Add(doc.Objects.AddTextDot(_intlist[i][j].ToString(), _plist[i][j],attr));
                }
            }

        }
        #endregion

    }
}
