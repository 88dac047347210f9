/*
 * Randomly assigns each input point to one of several groups of source points. A group's odds rise
 * as the point's nearest distance to it falls, and an optional ambient outcome holds points that
 * belong to no group. SolveInstance weighs the groups with Evaluate, appends the squared Ambient
 * value as one more weight, and lets BiasedIndex draw from the running totals. Each iteration's
 * results are merged into fields that BeforeSolveInstance clears, so the preview shows every
 * iteration. A second component keeps the items whose noisy values land near the largest value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Properties;
using Rhino.Display;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty.D
{
    public class Biased_Distribution : Kernel.UI.GH_Component_DoubleClick_Aware
    {
        /// <summary>
        /// Preview copy of the distributed tree. BeforeSolveInstance resets it and each
        /// SolveInstance iteration merges into it, so ClippingBox and DrawViewportWires see all
        /// iterations.
        /// </summary>
        DataTree<Point3d> _r;
        /// <summary>
        /// Seed for the preview colours. DrawViewportWires reseeds rndcol from it on every draw, so
        /// colours stay the same between redraws; a double-click increments it for a new palette.
        /// </summary>
        private int colseed;
        private Random rndcol;
        List<Point3d> ambientpoints;

        Random _rnd = new Random();
        public Biased_Distribution() : base("Distribution", "Distributes input points into different branches. The result is a point tree based on the corresponding attractors, so each point belongs to the branch associated with its nearest attractor. If the Ambient value is greater than zero, points may be assigned to the Ambient branch. Double-click to change preview colors or add available items.")
        {
            colseed = new Random().Next();
        }
        
        double rand
        {
            get { return _rnd.NextDouble(); }
        }

        /// <summary>
        /// Each read draws a new channel value from 0 to 254, so the three reads in
        /// DrawViewportWires give a random RGB colour rather than a grey.
        /// </summary>
        private int bran
        {
            get
            {
                return rndcol.Next(255);
            }
        }
        protected override Bitmap Icon => Resources.r_Distribution;
        public override Guid ComponentGuid => new Guid("{7ef90b26-7c4a-4ae6-a9f4-b5ab41959458}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "List of points by which probability will be calculated", GH_ParamAccess.list);
            pManager.AddPointParameter("Source", "S", "Source Objects", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Seed", "S", "Seed Number for randomization", GH_ParamAccess.item, 19);
            pManager.AddNumberParameter("Bias", "B", "Bias number for distribution ", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Ambient", "A", " Ambient force efficiency. Ambient is the probability that the Point belongs to none of the sources.  ", GH_ParamAccess.item);
            pManager[4].Optional = true;
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            // Grafting puts each source point in its own branch, so each point becomes a separate
            // attractor.
            pManager[1].DataMapping = GH_DataMapping.Graft;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("Biased Points", "B", "Allocated points based on each attractor-point", GH_ParamAccess.tree);
            pManager.Register_PointParam("Ambient Points", "A", "Points belonging to none of the defined sources", GH_ParamAccess.list);
            pManager.Register_IntegerParam("Index", "I", "set number of listed points", GH_ParamAccess.list);
            pManager.HideParameter(0);
        }
        public override void OnDoubleClick()
        {
            this.colseed++;
        }
        protected override void BeforeSolveInstance()
        {
            _r = new DataTree<Point3d>();
            ambientpoints = new List<Point3d>();

        }
 
        protected override void SolveInstance(IGH_DataAccess da)
        {   
            int seed = 0;
            double bias = 0;          
            List<Point3d> pts = new List<Point3d>();
            
            da.GetDataList(0, pts);
            da.GetDataTree(1, out GH_Structure<GH_Point> paths);
            da.GetData(2, ref seed);
            da.GetData(3, ref bias);
            // Ambient is optional; when it is not supplied thres stays 0 and so does the ambient
            // weight.
            double thres = 0;
            da.GetData(4, ref thres);
            // Reseeding from Seed on every iteration makes the same inputs give the same
            // assignment.
            this._rnd = new Random(seed);
            DataTree<Point3d> _name = new DataTree<Point3d>();
            List<int> indx = new List<int>();
            var branches = paths.Paths;
            // bn is the last branch index, and any index BiasedIndex returns above it means the
            // appended ambient weight won. With no sources bn is -1, so every point becomes
            // ambient.
            int bn = branches.Count - 1;
            List<Point3d> ambient = new  List<Point3d>();
            // The ambient weight is the square of the input, so A = 0.5 competes with the branch
            // weights as 0.25.
            double thr = Math.Pow(thres, 2);
            foreach (var pt in pts)
            {
                var chancelist = (Evaluate(pt, paths, bias)).ToList();chancelist.Add(thr);
                int b_index = BiasedIndex(chancelist);             
                if (b_index > bn)
                {
                    ambient.Add(pt);
                    // Ambient points get index -1, which keeps the Index output parallel to the
                    // input points.
                    b_index = -1;
                }
                    
                else
                    _name.Add(pt, branches[b_index]);
                indx.Add(b_index);
            }
            da.SetDataTree(0, _name);
            da.SetDataList(1, ambient);
            da.SetDataList(2, indx);

            this.ambientpoints.AddRange(ambient);
            this._r.MergeTree(_name);
        }

        /// <summary>
        /// Turns the weights into running totals and returns the first total above a random value
        /// in [0, total). For example, weights 0.866, 0.5 and 0.25 give totals 0.866, 1.366 and
        /// 1.616, and a random 1.5 picks index 2. When the total is not positive, it returns 0
        /// without drawing from _rnd.
        /// </summary>
        public int BiasedIndex(IEnumerable<double> chances)
        {
            double sum = 0.0;
            List<double> cumul = chances.Select(i => sum += i).ToList();
            if (!(cumul.Last() > 0)) return 0;
            double randomValue = (this._rnd.NextDouble() * cumul.Last());
            return cumul.FindIndex(i => randomValue < i);
        }
        /// <summary>
        /// Weighs each branch by its nearest point's distance d to pt, divided by the sum of those
        /// distances: (1 - d/sum)^bias. Distances 1 and 3 give a sum of 4 and, with bias 0.5,
        /// weights of 0.866 and 0.5. Bias 0 makes every weight 1. With a single branch, d/sum is 1,
        /// so its weight is 0 for any positive bias.
        /// </summary>
        private static List<double> Evaluate(Point3d pt, GH_Structure<GH_Point> j, double bias)
        {
            var p = j.Branches.Select(jj => jj.Select(i => i.Value.DistanceTo(pt)).Min()).ToList();          
            var sum = p.Sum();
            return p.Select(i => Math.Pow(1 - (i / sum), bias)).ToList();
        }
        
        public override BoundingBox ClippingBox
        {
            get
            {
                // Returns an empty box when nothing has been distributed, including before the
                // first solution when both fields are still null.
                if (this.ambientpoints?.Any() != true && !(this._r?.DataCount > 0))
                {
                    return BoundingBox.Empty;
                }

                return new BoundingBox(this.ambientpoints.Concat(this._r.AllData()));
            }
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Locked)
            {
                return;
            }
            rndcol = new Random(colseed);
            
            foreach (var ptlist in this._r.Branches)
            {
                var color = Color.FromArgb(bran, bran, bran);
                args.Display.DrawPoints(ptlist, PointStyle.RoundSimple, 3, color);
            }

            args.Display.DrawPoints(this.ambientpoints, PointStyle.RoundSimple, 2, Color.DimGray);
        }
    }
       
    /// <summary>
    /// Keeps each Data item whose matching value, after random noise, lands within Possibility of
    /// the largest value.
    /// </summary>
    public class Positional_Possibility : Heteroptera.Components.Vectors.A_Vectors.Heteroptera_Component
    {
        private Random _rnd = new Random();
        public Positional_Possibility()
            : base("PositionalPosib",
                "Calculates the possibility of the existing points by assigning the given values to them")
        {
        }
      
        protected override Bitmap Icon => Resources.r_Probability;     
        public override Guid ComponentGuid => new Guid("{51a3d54e-7dc2-4f00-a106-d9babccb22bd}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {          
            pManager.AddGenericParameter("Data", "D","An object list to select from", GH_ParamAccess.list);
            pManager.AddNumberParameter("Values", "V","Set of values for each of points", GH_ParamAccess.list);
            pManager.AddNumberParameter("Randomness", "R", "Randomness value for existence likelihood (0~1)",GH_ParamAccess.item,0.5);
            pManager.AddNumberParameter("Possibility", "P", "Possibility value for existence likelihood", GH_ParamAccess.item, 0.3);
            pManager.AddIntegerParameter("Seed", "S", "Seed Number for randomization",GH_ParamAccess.item);
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("P", "P", "Possible objects ", GH_ParamAccess.list);
            pManager.Register_BooleanParam("Possibility", "P", "Possibility of source points", GH_ParamAccess.list);
           
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
           
            int sd = 0;
            double r = 0;
            double l = 0;

            List<IGH_Goo> source = new List<IGH_Goo>();
            List<double> v = new List<double>();
            
            da.GetDataList(0, source);
            da.GetDataList(1, v);
            
            // Without a Seed, _rnd keeps advancing across solutions, so the result changes on each
            // recompute. With a Seed it is reset, so results repeat.
            if(da.GetData(4,ref sd))
                this._rnd = new Random(sd);
            da.GetData(3, ref l);
            da.GetData(2, ref r);
            

            double max = v.Max();           
            var possibility = v.Select(rr => this.Poss(rr, r, l,max)).ToList();
            // Items pair with values by index, so items past the end of Values are dropped.
            var possiblepoints = source.Where((n, i) => i < possibility.Count && possibility[i]).ToList();
          
            da.SetDataList(0, possiblepoints);
            da.SetDataList(1, possibility);
        }
        /// <summary>
        /// Adds noise uniform in [-r·max, r·max) and tests the result against max - p. For example,
        /// with max 10, value 8, r 0.5 and p 0.3, rand must exceed 3.4, which happens with odds
        /// 6.6/20 = 0.33. With r 0, only values above max - p pass.
        /// </summary>
        private bool Poss(double a, double r, double p, double max)
        {

            double rand = (_rnd.NextDouble() * max * 2) - max;
            a = a+ (r*rand);
            return a > (max - p);
        
        }
    }      
}
