/*
 * Moves a set of points one step per solve. Each point is displaced by its vector, then pulled
 * toward its closest point on the mesh, with the pull's size set by sensitivity and fetter.
 * Positions in _hp and the step counter persist between solves. The Reset input or a double-click
 * restores them from the input points. Outputs are set before the step is applied, so the counter
 * shows the number of steps done before this solve.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Heteroptera.Kernel.UI;

namespace Heteroptera.Components.Streaming.D
{
    public class Mesh_Traveler : GH_Component_DoubleClick_Aware
    {
        private int _counter;
        /// <summary>
        /// Current positions, carried between solves and advanced in place by each step.
        /// </summary>
        private List<Point3d> _hp = new List<Point3d>();
        private List<Point3d> initialPoints = new List<Point3d>();

        public Mesh_Traveler()
            : base("", "Mass additive Vector buffer, considering a mesh as a constraint")
        {
        }

        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.Agent_Surf;

        public override Guid ComponentGuid => new Guid("{bce411fe-138e-4a81-a259-2c78756dc5b0}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Initial state points", GH_ParamAccess.list);
            pManager.AddVectorParameter("Vectors", "V", "Vector to add to the prior stack", GH_ParamAccess.list);
            pManager.AddNumberParameter("Fetter", "F", "Fetter amount (0~1)", GH_ParamAccess.item, 0.70);
            pManager.AddNumberParameter("Sensitivity", "S", "Tendency to reach the mesh from a distance", GH_ParamAccess.item, 0.50);
            pManager.AddMeshParameter("Mesh", "M", "Constraining mesh", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Reset", "R", "Vacate the stack", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("Points", "P", "Result Stack", GH_ParamAccess.list);
            pManager.Register_IntegerParam("Number", "N", "Iteration Number", GH_ParamAccess.item);
        }

        public override void OnDoubleClick()
        {
            // Restores positions from the start points last read and zeroes the counter; unlike
            // the Reset input, this takes that list itself rather than a new copy.
            _hp = initialPoints;
            _counter = 0;
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<Vector3d> cVac = new List<Vector3d>();
            double fetter = 0;
            Mesh mesh = new Mesh();
            bool reset = true;
            double sensitivity = 0.5;

            // Each solve reads the start points into a new list, so the travellers never share it.
            initialPoints = new List<Point3d>();
            da.GetDataList(0, initialPoints);
            da.GetDataList(1, cVac);
            da.GetData(2, ref fetter);
            da.GetData(3, ref sensitivity);
            da.GetData(4, ref mesh);
            da.GetData(5, ref reset);

            // While Reset is true, every solve recopies the input points and returns before
            // setting outputs, so nothing moves.
            if (reset)
            {
                _hp = new List<Point3d>(initialPoints);
                _counter = 0;
                return;
            }

            da.SetData(1, _counter);
            da.SetDataList(0, _hp);

            while (cVac.Count < _hp.Count) cVac.Add(cVac.Last());
            for (int i = 0; i < _hp.Count; i++)
            {
                // vector * priority
                var _ = cVac[i] * 3;
                Point3d preP = _hp[i];
                preP += cVac[i];

                // Closest mesh point to the displaced position, used as the target of the pull.
                var para = mesh.ClosestPoint(preP);
                var rec = new Vector3d(para - preP);
                // Scaling the pull by length^(sensitivity-1) makes its size length^sensitivity;
                // with sensitivity 0.5, a gap of 4 gives a pull of 2 before fetter. A zero gap
                // gives no pull.
                if (rec.Length > 0) rec /= Math.Pow(rec.Length, 1 - sensitivity);
                // Fetter scales the pull: with a gap of 4, sensitivity 0.5 and fetter 0.7, the
                // point moves 1.4 toward the mesh; with sensitivity 1 and fetter 1, it lands on
                // the mesh point.
                rec *= fetter;
                preP += rec;

                _hp[i] = preP;
            }

            // Counts the steps taken since the last reset.
            _counter++;
        }
    }
}
