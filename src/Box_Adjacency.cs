/*
 * Finds which boxes in a list touch or overlap, using one of four contact tests picked from the
 * component's context menu, and outputs the result as topology trees and a matrix. The menu
 * handler stores the chosen mode name and re-runs the solution. SolveInstance parses the name
 * back, picks the matching predicate and tests each unordered pair of the boxes' bounding boxes.
 * The predicates are built from per-axis interval checks (overlap, collide, meet), which all read
 * the tol field. Matching pairs become TC entries for a GraphNet and the value 2 in a symmetric
 * matrix.
 */
using

Grasshopper;

using

Grasshopper.Kernel;

using

Rhino.Geometry;

using

System;

using

System.Collections.Generic;

using

System.Drawing;

using

System.Linq;

using

System.Windows.Forms;

using

Heteroptera.Components.Vectors.A_Vectors;

using

Heteroptera.Properties;



using Heteroptera.Kernel.Topology;

namespace

Heteroptera.Components.Networks.E_DualTopology

{

    public class Box_Adjacency : Heteroptera_Component
    {
        /// <summary>
        /// Contact tests offered in the menu. SolveInstance maps each name to one predicate and
        /// falls back to Adjacency when the stored text does not parse.
        /// </summary>
        private enum CMethod
        {
            Collision, Adjacency, Connection, Intersection
        }

        /// <summary>
        /// Tooltip text for each mode. The menu builder looks up every enum value here, so a new
        /// CMethod member needs an entry or the lookup throws.
        /// </summary>
        private static Dictionary<CMethod, string> method_discription = new Dictionary<CMethod, string>()
        {
            { CMethod.Connection, "Touching even in corners!"},
            { CMethod.Intersection, "Having body penetrating!"},
            { CMethod.Collision, "Any touch or overlap!"},
            { CMethod.Adjacency, "Having at least one face in common!"}
        };

        private CMethod Method;

        /// <summary>
        /// Tolerance used by every per-axis check below. Gaps up to this size count as touching,
        /// and overlaps up to this size do not count as overlapping.
        /// </summary>
        private double tol = 0.01;

        public Box_Adjacency()
          : base("Box_Adjacency", "")
        {

        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            // One item per mode, checked when it is the current Method. Its text is the mode name,
            // which lets the click handler read it back.
            foreach (CMethod mode in Enum.GetValues(typeof(CMethod)))
            {
                var item = Menu_AppendItem(menu, mode.ToString(), this.matcher, true, Method == mode);
                string discription = method_discription[mode];
                item.ToolTipText = $"{discription}";
            }
        }

        private void matcher(object sender, EventArgs e)
        {
            // The undo record is taken before the stored value changes, so undo restores the
            // previous mode. ExpireSolution(true) then re-runs SolveInstance, which reads the new
            // value.
            this.RecordUndoEvent("Matching Mode");
            SetValue("method", sender.ToString());
            ExpireSolution(true);
        }

        //A Left, B Right
        private bool overlapX(BoundingBox a, BoundingBox b)
        {
            // Interiors must overlap by more than tol on this axis. With tol 0.01, a=[0,1] and
            // b=[0.995,2] give 1.005 < 1, which is false, so boxes that only share a face, or
            // overlap by less than tol, do not overlap.
            if (b.Min.X + tol < a.Max.X)
                return (a.Min.X + tol < b.Max.X);
            else return false;
        }

        private bool overlapY(BoundingBox a, BoundingBox b)
        {
            if (b.Min.Y + tol < a.Max.Y)
                return (a.Min.Y + tol < b.Max.Y);
            else return false;
        }

        private bool overlapZ(BoundingBox a, BoundingBox b)
        {
            if (b.Min.Z + tol < a.Max.Z)
                return (a.Min.Z + tol < b.Max.Z);
            else return false;
        }

        /// <summary>
        /// True when the intervals overlap or the gap between them is within about tol. With
        /// a=[0,1] and b=[1.005,2], the tests -0.01 &lt;= 2 and 0.995 &lt; 1 both hold, so it is
        /// true; b=[1.02,2] gives 1.01 &lt; 1, which is false.
        /// </summary>
        private bool collideX(BoundingBox a, BoundingBox b)
        {
            if (a.Min.X - tol <= b.Max.X)
                return (b.Min.X - tol < a.Max.X);
            else return false;
        }

        private bool collideY(BoundingBox a, BoundingBox b)
        {
            if (a.Min.Y - tol <= b.Max.Y)
                return (b.Min.Y - tol < a.Max.Y);
            else return false;
        }

        private bool collideZ(BoundingBox a, BoundingBox b)
        {
            if (a.Min.Z - tol <= b.Max.Z)
                return (b.Min.Z - tol < a.Max.Z);
            else return false;
        }

        /// <summary>
        /// True when a face of a lies within tol of the opposite face of b on this axis, in either
        /// order. It checks nothing on the other two axes.
        /// </summary>
        private bool meetX(BoundingBox a, BoundingBox b)
        {
            return (Math.Abs(a.Max.X - b.Min.X) <= tol) || (Math.Abs(a.Min.X - b.Max.X) <= tol);
        }

        private bool meetY(BoundingBox a, BoundingBox b)
        {
            return (Math.Abs(a.Max.Y - b.Min.Y) <= tol) || (Math.Abs(a.Min.Y - b.Max.Y) <= tol);
        }

        private bool meetZ(BoundingBox a, BoundingBox b)
        {
            return (Math.Abs(a.Max.Z - b.Min.Z) <= tol) || (Math.Abs(a.Min.Z - b.Max.Z) <= tol);
        }

        private bool IsOverlaps(BoundingBox a, BoundingBox b)
        {
            return overlapX(a, b) && overlapY(a, b) && overlapZ(a, b);
        }

        private bool IsCollision(BoundingBox a, BoundingBox b)
        {
            return collideX(a, b) && collideY(a, b) && collideZ(a, b);
        }

        /// <summary>
        /// Faces meet on some axis while the other two axes only need to collide, so contact at an
        /// edge or a corner counts as well as a shared face.
        /// </summary>
        private bool IsConnect(BoundingBox a, BoundingBox b)
        {
            bool touchX() { return meetX(a, b) && collideY(a, b) && collideZ(a, b); }
            bool touchY() { return meetY(a, b) && collideX(a, b) && collideZ(a, b); }
            bool touchZ() { return meetZ(a, b) && collideX(a, b) && collideY(a, b); }
            return touchX() || touchY() || touchZ();
        }

        /// <summary>
        /// Like IsConnect, but the other two axes must truly overlap, so the shared patch is wider
        /// than tol on both axes. Contact only at an edge or a corner fails.
        /// </summary>
        private bool IsAdjacent(BoundingBox a, BoundingBox b)
        {
            bool touchX() { return meetX(a, b) && overlapY(a, b) && overlapZ(a, b); }
            bool touchY() { return meetY(a, b) && overlapX(a, b) && overlapZ(a, b); }
            bool touchZ() { return meetZ(a, b) && overlapX(a, b) && overlapY(a, b); }
            return touchX() || touchY() || touchZ();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // When no mode has been stored yet, or the stored text is not a CMethod name, the
            // parse fails and Adjacency is used.
            if (!Enum.TryParse<CMethod>(GetValue("method", ""), out Method))
                Method = CMethod.Adjacency;
            this.Message = Method.ToString();

            Func<BoundingBox, BoundingBox, bool> interface_technology;
            switch (Method)
            {
                case CMethod.Connection: interface_technology = new Func<BoundingBox, BoundingBox, bool>(IsConnect); break;
                case CMethod.Collision: interface_technology = new Func<BoundingBox, BoundingBox, bool>(IsCollision); break;
                case CMethod.Adjacency: interface_technology = new Func<BoundingBox, BoundingBox, bool>(IsAdjacent); break;
                case CMethod.Intersection: interface_technology = new Func<BoundingBox, BoundingBox, bool>(IsOverlaps); break;
                default: interface_technology = new Func<BoundingBox, BoundingBox, bool>(IsAdjacent); break;
            }

            //Get Inputs
            List<Box> boxes = new List<Box>(); DA.GetDataList(0, boxes);

            //Listing Bounding boxes
            double tol = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            // Box.BoundingBox is aligned to the world axes, so rotated boxes are tested by their
            // world-aligned bounds. They can match even where the boxes themselves do not touch.
            BoundingBox[] bounding = boxes.Select(i => i.BoundingBox).ToArray();
            //Calculating Cells & Pairs
            int size = bounding.Length;
            List<Heteroptera.Kernel.Topology.TC> tcons = new List<Heteroptera.Kernel.Topology.TC>();
            Matrix adj = new Matrix(size, size);
            // Only j > i is tested, so each unordered pair is checked once: 4 boxes give 6 tests.
            // The matrix is written at both [i,j] and [j,i].
            for (int i = 0; i < size; i++)
            {
                for (int j = i + 1; j < size; j++)
                {
                    if (interface_technology(bounding[i], bounding.ElementAt(j)))
                    {
                        // Each match adds a TC built from -1, i and j, with i the smaller index,
                        // and sets both matrix cells to 2.
                        tcons.Add(new Kernel.Topology.TC(-1, i, j));
                        adj[i, j] = 2;
                        adj[j, i] = 2;
                    }
                }
            }

            Kernel.Topology.GraphNet tnet = new Kernel.Topology.GraphNet(tcons, size);

            //Setting Ouputs
            DA.SetDataTree(0, tnet.Topology.ToTree());
            DA.SetDataTree(1, tnet.Topology_Edge_Node.ToCTree());
            DA.SetData(2, adj);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The order of the boxes defines the indices used in every output.
            pManager.AddBoxParameter("Boxes", "B", "List of boxes", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_IntegerParam("Box-Box", "B→B", "Boxes connected to each box.");
            pManager.Register_IntegerParam("Pairing", "C→B", "Box pairing of each connection");
            pManager.Register_MatrixParam("M");
        }


        protected override Bitmap Icon
        {
            get
            {
                return Resources.Box_Adjacency;
            }
        }

        public override Guid ComponentGuid => new Guid("A8CC964E-1D82-4E8C-B0A6-C8896AC01FFB");
    }

}
