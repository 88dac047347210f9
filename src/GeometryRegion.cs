/*
 * Turns a set of planar curves into closed region boundaries. Every curve is split where it meets
 * any other curve, and each piece is stored twice, once per direction, as a half-edge with its
 * start node, its twin and a tangent plane at its start. Half-edges are linked at each end node by
 * turning to the outgoing half-edge with the smallest angle, measured in the WorldXY plane from
 * the twin's start direction. Following those links traces loops. Open chains and the loop with
 * the most half-edges are dropped, and each remaining loop is joined into one curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using System.Windows;
using Grasshopper;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using System.Windows.Forms;
using Heteroptera.Properties;
using Rhino.Geometry.Intersect;
using Rhino;

namespace Heteroptera
{
    public class GeometryRegion : GH_Component
    {
        /// <summary>
        /// Model absolute tolerance, refreshed on every solve. Both intersection and point matching
        /// use it, so IndexOf depends on SolveInstance having set it first.
        /// </summary>
        private double tol;

        public GeometryRegion()
            : base("Geometric Region", "GeoRegion", "Create Regions from a list of curves", Resources.HeteroTitle, Resources.GeoSub)
        {
        }
        public override GH_Exposure Exposure
        {
            get { return HExposure.EXP_ForStuff; }
        }
        protected override Bitmap Icon
        {
            get { return Resources.geo_region; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{16362dda-b3cb-4e17-aab5-9ed839601ba4}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "C",
                "Curve to get regions from", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_CurveParam("Regions", "R",
                "Regions calculated from input curves", GH_ParamAccess.list);
        }


        protected override void SolveInstance(IGH_DataAccess da)
        {
            tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            List<Curve> _crvs = new List<Curve>();
            da.GetDataList(0, _crvs);
            // Only this plane's Z axis is used: tangent planes below are built around it, so
            // angles are measured as seen from above the XY plane.
            Plane plane = Plane.WorldXY;


            List<Curve> segments = new List<Curve>();
            for (int i = 0; i <= _crvs.Count - 1; i++)
            {
                // Split parameters for curve i come from its intersections with every other curve;
                // ParameterA is the parameter on _crvs[i].
                List<double> events = new List<double>();
                for (int j = 0; j <= _crvs.Count - 1; j++)
                {
                    if (i != j)
                    {
                        CurveIntersections curveData = Intersection.CurveCurve(_crvs[i], _crvs[j], tol, tol);
                        events.AddRange(from ie in curveData select ie.ParameterA);
                    }
                }
                segments.AddRange(_crvs[i].Split(events));
            }
            // Parallel lists indexed by half-edge. curveBank holds the curve, iBack the twin,
            // iForward the next half-edge of the loop, regions the loop it joined, tans the
            // tangent plane at its start, staleBank whether it touches a dangling end, and nodes
            // its start point's index into pointBank.
            List<Point3d> pointBank = new List<Point3d>();
            List<Curve> curveBank = new List<Curve>();
            List<int> indexBank = new List<int>();
            List<int> iBack = new List<int>();
            List<int> iForward = new List<int>();
            List<int> nodes = new List<int>();
            List<int> regions = new List<int>();
            List<Plane> tans = new List<Plane>();
            List<bool> staleBank = new List<bool>();

            // tree collects traced loops, one branch per loop; ptree maps each node index to the
            // half-edges that start there.
            DataTree<Curve> tree = new DataTree<Curve>();
            DataTree<int> ptree = new DataTree<int>();

            foreach (Curve crv in segments)
            {
                // Runs twice, with i equal to 0 and then 2, adding the forward half-edge and then
                // the reversed half-edge of the segment. For segment s the entries are 2s and
                // 2s+1. The first gets iBack = Count - 0 = 2s+1 and the second gets iBack = Count
                // - 2 = 2s, so each names its twin.
                for (int i = 0; i <= 2; i = i + 2)
                {
                    curveBank.Add(crv);
                    indexBank.Add(indexBank.Count);
                    iBack.Add(indexBank.Count - i);
                    iForward.Add(-1);
                    regions.Add(-1);
                    staleBank.Add(false);
                    int stPtIndex = -1;
                    // Start points within tolerance share one node, so half-edges meeting at a
                    // junction land in the same ptree branch.
                    stPtIndex = pointBank.FindIndex(pt => pt.EpsilonEquals(crv.PointAtStart, tol));
                    if (stPtIndex > -1)
                    {
                        nodes.Add(stPtIndex);
                        ptree.Add(indexBank.Last(), new GH_Path(stPtIndex));
                    }
                    else
                    {
                        nodes.Add(pointBank.Count);
                        ptree.Add(indexBank.Last(), new GH_Path(pointBank.Count));
                        pointBank.Add(crv.PointAtStart);
                    }
                    Plane tangentPlane = new Plane(pointBank[nodes.Last()], plane.ZAxis);
                    // Turning the plane's X axis onto the start tangent means that comparing X
                    // axes later compares the directions in which half-edges leave the node.
                    tangentPlane.Rotate(Vector3d.VectorAngle(tangentPlane.XAxis, crv.TangentAtStart, tangentPlane), tangentPlane.ZAxis);
                    tans.Add(tangentPlane);
                    // Reversing in place makes the second pass read the point and tangent at the
                    // other end.
                    crv.Reverse();
                }
            }

            // A node with a single half-edge is a dangling end; that half-edge and its twin are
            // marked stale so no loop passes through them.
            foreach (GH_Path p in ptree.Paths)
            {
                if (ptree.Branch(p).Count == 1)
                {
                    staleBank[ptree.Branch(p)[0]] = true;
                    staleBank[iBack[ptree.Branch(p)[0]]] = true;
                }
            }
            foreach (int i in indexBank)
            {
                // Half-edge i ends where its twin starts, so the search runs over the twin's node
                // and measures from the direction the twin leaves in.
                Plane currentPlane = tans[iBack[i]];
                int targetIndex = -1;
                double targetVecAngle = Math.PI * 2;
                foreach (int j in ptree.Branch(nodes[iBack[i]])) //inner loop of Ci
                {
                    if (j != iBack[i])//except conjunct curve
                    {
                        if (!staleBank[i] && !staleBank[j])
                        {
                            // VectorAngle with a plane gives an angle from 0 up to 2π about that
                            // plane's normal, so the smallest value picks the next exit in one
                            // rotational order. Example: with exits at 90° and 270° from the
                            // twin's direction, the 90° exit wins.
                            double vecAngle = Vector3d.VectorAngle(currentPlane.XAxis, tans[j].XAxis, currentPlane);//angle between vector of two curves
                            if (vecAngle < targetVecAngle)//current is smaller than target,replace
                            {
                                targetIndex = j;
                                targetVecAngle = vecAngle;
                            }
                        }
                    }
                }
                // Stays -1 when i is stale or no other usable exit exists, and a -1 ends a trace.
                iForward[i] = targetIndex;
            }

            List<int> loopLength = new List<int>();
            List<int> frees = new List<int>();
            // Each half-edge not yet in a loop starts a new trace in a new tree branch, numbered
            // by the current branch count.
            foreach (int i in indexBank)
            {
                if (regions[i] == -1)//not yet assembled
                {
                    int vertNumber = 1;
                    int endIndex = tree.Paths.Count;
                    int index = i;
                    tree.Add(curveBank[index], new GH_Path(endIndex));//index region
                    regions[index] = endIndex;//this curve's region
                    // The bound by segment count stops a chain that never returns to i from
                    // running forever. Reaching a -1 link records the branch in frees as open.
                    for (int j = 0; j < segments.Count; j++)
                    {
                        if (iForward[index] == -1)
                        {
                            frees.Add(endIndex);
                            break;
                        }
                        index = iForward[index];
                        tree.Add(curveBank[index], new GH_Path(endIndex));
                        vertNumber++;
                        regions[index] = endIndex;
                        // Linking back to the starting half-edge closes the loop.
                        if (iForward[index] == i)
                        {
                            break;
                        }
                    }
                    loopLength.Add(vertNumber);
                }
            }
            List<Curve> boundary = new List<Curve>();
            int targetRegion = -1;
            int targetNumber = -1;
            // Picks the loop with the most half-edges, and the strict comparison keeps the first
            // of equal lengths. With no loops, targetRegion stays -1.
            for (int i = 0; i <= loopLength.Count - 1; i++)
            {
                if (loopLength[i] > targetNumber)
                {
                    targetNumber = loopLength[targetRegion = i];
                }
            }
            // That largest loop is excluded together with the open chains.
            frees.Add(targetRegion);
            int vMax = 0;
            foreach (GH_Path p in tree.Paths)
            {
                if (!frees.Contains(p.Indices[0]))
                {
                    // Only the first curve produced by joining the branch is kept.
                    boundary.Add(Curve.JoinCurves(tree.Branch(p))[0]);
                    vMax++;
                }
            }
            da.SetDataList(0, boundary);
        }

        /// <summary>
        /// Returns the index of a point in bank that matches p within tolerance. When none matches,
        /// it appends p and returns the new index.
        /// </summary>
        int IndexOf(List<Point3d> bank,Point3d p)
        {
            int q = bank.FindIndex(i => i.EpsilonEquals(p, tol));
            if (q == -1)
            {
                q = bank.Count;
                bank.Add(p);
            }

            return q;
        }
    }
}
