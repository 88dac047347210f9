/*
 * Draws fading trails for one or more lists of moving points across solves. For each solve
 * iteration, it keeps the previous point list and a queue of line sets joining previous points to
 * current ones. BeforeSolveInstance chooses between a gradient and the Color input. SolveInstance
 * updates the per-iteration state and the clipping box. AfterSolveInstance drops queues for
 * iterations no longer present, and the viewport draws the queued sets with widths growing from
 * oldest to newest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;
using Rhino.Display;
using Grasshopper.GUI.Gradient;

namespace Heteroptera.Components.Streaming.E
{
    public class Display_Particles : Heteroptera_Component
    {
        /// <summary>
        /// Trail length: each queue holds up to Step + 1 line sets, of which at most Step are
        /// drawn.
        /// </summary>
        private const int Step = 10;

        /// <summary>
        /// Iterations run in the latest solution; bounds the drawing loop.
        /// </summary>
        private int _itr;
        private BoundingBox bb;
        private GH_Gradient bgra;
        /// <summary>
        /// ComponentGuid that marks the Color source as a gradient object, checked in
        /// BeforeSolveInstance.
        /// </summary>
        private readonly Guid graparam = new Guid("203a91c3-287a-43b6-a9c5-ebb96240a650");
        public GH_Gradient gradient;
        private bool hasgra;
        /// <summary>
        /// Previous point list for each iteration, the start points of the next line set.
        /// </summary>
        private readonly List<List<Point3d>> oldi = new List<List<Point3d>>();
        private readonly Stack<Queue<List<Line>>> u = new Stack<Queue<List<Line>>>();
        private List<Color> cc = new List<Color>();
        private double thickness = 5;

        public Display_Particles()
            : base("AgentDisplay",
                   "Displays a trailing chain for a set of moving nodes.\n" +
                   "If N > 1, the output is represented as a tree structure.")
        {
            // Default gradient, used when nothing is wired to the Color input or when a gradient
            // object is wired but not found.
            bgra = new GH_Gradient(new List<double> { 0.300, 0.750, 1.000 },
                                   new List<Color>
                                   {
                                           Color.FromArgb(48, 23, 39),
                                           Color.FromArgb(86, 133, 7),
                                           Color.FromArgb(205, 255, 0)
                                   });
        }

        protected override Bitmap Icon => Heteroptera.Properties.Resources.agents;

        public override Guid ComponentGuid => new Guid("{bbd7a071-679a-46fd-a79e-60f5726f75f6}");

        public override BoundingBox ClippingBox => bb;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Particle Agents", "P", "Set of moving points", GH_ParamAccess.list);
            pManager.AddNumberParameter("Thikness", "T", "Longevity of trails", GH_ParamAccess.item, 0.4);
            pManager.AddColourParameter("Color", "C", "Agent color to display", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void BeforeSolveInstance()
        {
            // With no source on Color, the default gradient stays in use; a non-gradient source
            // switches to the per-iteration colours in cc.
            hasgra = true;
            cc.Clear();
            _itr = 0;
            gradient = bgra;
            IList<IGH_Param> A = Params.Input[2].Sources;
            if (A.Count == 0) return;
            if (A[0].ComponentGuid != graparam)
            {
                hasgra = false;
                return;
            }
            IGH_Attributes ass = A[0].Attributes.Parent;
            // Looks up the gradient control that owns the source parameter through its parent
            // attributes, and takes its gradient.
            GH_GradientControl param = OnPingDocument().FindObject(ass.InstanceGuid, true) as GH_GradientControl;
            gradient = param.Gradient;
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The first solve reaching a new iteration creates its queue and its previous-points
            // slot; both persist across solves.
            if (DA.Iteration >= u.Count) u.Push(new Queue<List<Line>>());
            if (DA.Iteration >= oldi.Count) oldi.Add(new List<Point3d>());

            List<Point3d> newi = new List<Point3d>();
            Color col = new Color();
            DA.GetDataList(0, newi);
            DA.GetData(1, ref thickness);
            DA.GetData(2, ref col);
            cc.Add(col);

            List<Point3d> oldpoints = oldi[DA.Iteration];
            // Lines are made only for indices present in both lists, so the first solve of an
            // iteration yields an empty set.
            int c = Math.Min(newi.Count, oldpoints.Count);
            List<Line> lines = new List<Line>();
            for (int i = 0; i < c; i++)
                lines.Add(new Line(newi[i], oldpoints[i]));
            Queue<List<Line>> newq = u.ElementAt(DA.Iteration);
            // Dequeuing before enqueuing keeps at most Step + 1 = 11 line sets per queue.
            if (newq.Count > Step) newq.Dequeue();
            newq.Enqueue(lines);
            oldi[DA.Iteration] = newi;

            _itr++;
            // The box covers all stored points and line ends across every iteration, not just this
            // one.
            List<Point3d> points = oldi.SelectMany(pointsList => pointsList)
                                        .Concat(u.SelectMany(queue => queue).SelectMany(lines => lines)
                                                                            .SelectMany(line => new[] { line.From, line.To }))
                                        .ToList();

            bb = points.Count > 0 ? new BoundingBox(points) : BoundingBox.Empty;
            // An empty box is invalid and skips inflation; otherwise it grows by the thickness, at
            // least 1.
            if (bb.IsValid)
                bb.Inflate(Math.Max(thickness, 1));
        }

        /// <summary>
        /// cc gains one colour per iteration in each solution, so queues beyond that count are
        /// popped here.
        /// </summary>
        protected override void AfterSolveInstance()
        {
            while (cc.Count < u.Count) u.Pop();
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            // A locked component draws no trails.
            if (Locked) return;
            for (int itr = 0; itr < _itr; itr++)
            {
                Queue<List<Line>> queueu = u.ElementAt(itr);

                int n = Math.Min(Step, queueu.Count);
                for (int c = 0; c < n; c++)
                {
                    List<Line> lines = queueu.ElementAt(c);
                    // Colour comes from the gradient at c/9, 0 for the oldest set; width is
                    // (c+2)^1.8 × thickness / 7, truncated, so thickness 5 gives 2 for c = 0 and
                    // 53 for c = 9.
                    args.Display.DrawLines(lines, hasgra ? gradient.ColourAt(c / (Step - 1d)) : cc[itr], (int)(Math.Pow(c + 2, 1.8) * thickness / 7));
                }
            }
        }
    }
}
