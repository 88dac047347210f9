/*
 * Remaps a list of numbers through an adjustable bias curve inside a domain. Each value is
 * normalised to 0..1, or in symmetric mode to its distance from the domain's middle. It is then
 * pushed through a quadratic NURBS curve whose middle control point is set by the bias number, and
 * scaled back into the domain. The symmetric setting is toggled from the right-click menu and
 * stored as the "bipolarity" value. That value is read into Bipolarity before each solution, when
 * Factors is also cleared. The static shape builders CreateArc and Createpolarcurve are
 * independent of the solve.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Collections;
using Rhino.Geometry.Intersect;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Maths.B
{
    public class Incline_Value : Heteroptera_Component
    {

        /// <summary>
        /// Gathers each distinct clamped bias value seen during the current solution;
        /// BeforeSolveInstance empties it.
        /// </summary>
        internal readonly System.Collections.Generic.HashSet<double> Factors = new System.Collections.Generic.HashSet<double>();
        internal bool Bipolarity;
        private Func<double, double> fn;

        /// <summary>
        /// Initializes a new instance of the Incline_Value class.
        /// </summary>
        public Incline_Value()
          : base("Bias", "Bias a set of numbers by conic function\nRight-click to use \"Bipolar\" mode if you need to bias numbers based on Bipolar Conic Function instead of Conic Function.")
        {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.n_Conicmapper;
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{e676ed31-181c-4e23-baea-0acf99744098}"); 

        public override void CreateAttributes()
        {
            m_attributes = new CubicMapAttributes(this);
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            bool vbad = GetValue("bipolarity", false);
            var _bipolar = Menu_AppendItem(menu, "Symmetrical", Bipolariom, true, vbad);
            _bipolar.ToolTipText = "Symmetrical Decay";
        }

        /// <summary>
        /// Flips the stored "bipolarity" flag, recording an undo step first and expiring the
        /// solution so the output is recomputed.
        /// </summary>
        public void Bipolariom(object sender, EventArgs e)
        {
            RecordUndoEvent("bipolarity");
            SetValue("bipolarity", !GetValue("bipolarity", false));
            ExpireSolution(true);
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("X", "x", "Numbers to feed", GH_ParamAccess.list);
            pManager.AddNumberParameter("Bias Number", "t", "Number between 0-1 as the tendency to Start-End", GH_ParamAccess.item, .1);
            pManager.AddIntervalParameter("Interval", "I", "Optional bounding domain", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Value", "V", "The output values", GH_ParamAccess.list);
        }

        /// <summary>
        /// Builds an arc that starts at the origin and ends at (1,1). It leaves the origin along
        /// the direction of a point slid from (0.5,0.5) toward (0,1) by factor. Subtracting
        /// Point3d.Origin gives a Vector3d, which selects Arc's start-tangent-end constructor. With
        /// factor 0.5 the tangent is (0.25,0.75).
        /// </summary>
        internal static Arc CreateArc(double factor)
        {
            var center = new Point3d(0, 0, 0);
            var a1End = new Point3d(1, 1, 0);
            var a2Mid = new Point3d(.5, .5, 0);
            var rt = new Point3d(0, 1, 0);

            var repln = new Line(a2Mid, rt).PointAt(factor) - Point3d.Origin;
            var a = new Arc(center, repln, a1End);

            return a;
        }

        /// <summary>
        /// Builds a cubic curve from four control points set symmetrically about the diagonal.
        /// Factor 0.2 gives (0.8,0.2) and (0.2,0.8), while factor 0.5 puts both middle points at
        /// (0.5,0.5) and yields a straight diagonal.
        /// </summary>
        internal static NurbsCurve Createpolarcurve(double factor)
        {
            var lp = new Point3dList(3);
            lp.Add(0, 0, 0);
            lp.Add(1 - factor, factor, 0);
            lp.Add(factor, 1 - factor, 0);
            lp.Add(1, 1, 0);
           return  NurbsCurve.Create(false, 3, lp);
        }

        protected override void BeforeSolveInstance()
        {
            Factors.Clear();
            Bipolarity = GetValue("bipolarity", false);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var xed = new System.Collections.Generic.List<double>();
            double tfactor = 0;
            da.GetDataList(0, xed);
            da.GetData(1, ref tfactor);
            // The bias is clamped to 0..1 both before use and before it is recorded in Factors.
            if (tfactor > 1) tfactor = 1; else if (tfactor < 0) tfactor = 0;
                Factors.Add(tfactor);
            var ll = new Point3dList(3);
            var polaes = new List<bool>();
            ll.Add(0, 0, 0);

            // The middle control point (1 − t, t) sets the bend. The default 0.1 gives (0.9,0.1),
            // below the diagonal, while 0.5 gives a straight line from (0,0) to (1,1).
            ll.Add(1 - tfactor, tfactor, 0);
            ll.Add(1, 1, 0);
            var oaot = NurbsCurve.Create(false, 2, ll);
            // Without a supplied interval the domain runs from the smallest to the largest input.
            // GetData on the optional input overwrites it only when a value is present.
            var r = xed.Min();
            var max = xed.Max();
            var ti = new Interval(r, max);
            var interMethod = true;

            da.GetData(2, ref ti);

            var len = ti.Length;
            var mid = ti.Mid;
            var world = Plane.WorldYZ;


            var sor = new List<double>();
            var ys = new List<double>();
            // Symmetric mode measures distance from the middle, scaled so the domain ends map to
            // 1: in [0,10], x = 2.5 gives |−2.5 × 2| / 10 = 0.5. Otherwise the value becomes its
            // normalised parameter in the domain.
            fn = Bipolarity
                ? new Func<double, double>(i => Math.Abs((i - mid) * 2) / len)
                : new Func<double, double>(ti.NormalizedParameterAt);

            foreach (var i in xed)
            {
                var pp = fn(i);

                // The side of the middle each input lies on is kept, so the symmetric result can
                // be put back on that side after mapping.
                polaes.Add(i>mid);sor.Add(pp);
            }

            interMethod = Bipolarity;
            var lp = -1;
            foreach (var i in sor)
            {
                lp++;
                // Moving the world YZ plane to x = i makes it cut the flat curve along the
                // vertical x = i. The hit therefore gives the curve's Y at that X.
                world.OriginX = i;
                var intersect = Intersection.CurvePlane(oaot, world, 0.01);
                var t = 0d;
                
                    // Takes the first hit; an input outside the curve's X range has no hit and
                    // keeps its normalised value.
                    t = intersect != null && intersect.Count > 0 ? intersect[0].PointA.Y : i;

                // In symmetric mode the mapped distance is halved and placed back on the input's
                // side of 0.5. An input above the middle with a curve value of 0.3 becomes 0.5 +
                // 0.15 = 0.65.
                if (interMethod)
                    t = 0.5 + (polaes[lp]? +1 : -1) * (t / 2);
                
                // ParameterAt turns the 0..1 result back into a value inside the domain.
                var vv = ti.ParameterAt(t);
                ys.Add(vv);
            }

            Message = this.GetValue("bipolarity", false) ? "Symmetric" : "Cubic";
            da.SetDataList(0, ys);
        }
    }
}
