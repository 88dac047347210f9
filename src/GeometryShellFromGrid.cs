/*
 * Builds surfaces, a mesh, edge lines, face outlines or face surfaces from a tree of points laid
 * out as rows of a grid. Branches sharing a parent path form one grid, with each branch as a row.
 * All rows are cut to the shortest row's length before the points are flattened row by row. The
 * output kind comes from a mode index stored under "referenceAll", which is picked in the context
 * menu and shown as the component message. Each grid's result goes to an output branch named after
 * its parent path.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo.Actions;
using Heteroptera.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Forms;
using System.Xml.XPath;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;

using Grasshopper.Kernel.Attributes;

namespace Heteroptera
{
    public class GeometryShellFromGrid
       : GH_Component
    {
        /// <summary>
        /// Same value as the literal default mode 2 (Mesh) passed to GetValue below.
        /// </summary>
        private const int Defmod = 2;
        private const string M0 = "Surface D2";
        private const string M1 = "Surface D3";
        private const string M2 = "Mesh";
        private const string M3 = "Lattice";
        private const string M4 = "Frames";
        private const string M5 = "Panels";
        public override GH_Exposure Exposure
        {
            get { return HExposure.EXP_ForStuff; }
        }

        /// <summary>
        /// Position in this list is the mode index: 0 to 5 select the cases in SolveInstance, and
        /// menu clicks map item text back to a position through IndexOf.
        /// </summary>
        private readonly List<string> _mod = new List<string>
                                                    {
                                                        M0,
                                                        M1,
                                                        M2,
                                                        M3,M4,M5
                                                    };  


        public GeometryShellFromGrid()
            : base("Shell From Grid", "Shell", "Create Surface,Mesh or net from a Tree of points", Resources.HeteroTitle, Resources.GeoSub)
        {
        }
        protected override Bitmap Icon
        {
            get { return Resources.shell; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{1e5d93bd-f364-438a-9f95-63b9a8f53935}"); }
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            for (int i = 0; i < _mod.Count; i++)
            {
                // The item whose position equals the stored mode is shown checked.
                ToolStripMenuItem item = Menu_AppendItem(menu, _mod[i], new EventHandler(Menu_Clicked), true, base.GetValue("referenceAll", 2) == i);
            }
        }
        private void Menu_Clicked(object sender, EventArgs e)
        {
            base.RecordUndoEvent("Outmode");
            // The undo record is taken before the value changes. sender.ToString() gives the item
            // text, and IndexOf turns that text back into a mode index.
            base.SetValue("referenceAll", _mod.IndexOf(sender.ToString()));
            base.ExpireSolution(recompute: true);
        }

        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "a Point tree as the initiative grid", GH_ParamAccess.tree);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GeometryParam(Resources.GeoSub, "G", "Surface , Mesh or lattice which is created by grid", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Defaults to 2 when nothing is stored; the same index picks the message text from
            // _mod.
            int mode = base.GetValue("referenceAll", 2);
            base.Message = _mod[mode];
            GH_Structure<GH_Point> branches = new GH_Structure<GH_Point>();
            da.GetDataTree(0, out branches);
            // Overlaps are collapsed before grouping, so the parent keys and output paths come
            // from the simplified paths.
            branches.Simplify(GH_SimplificationMode.CollapseAllOverlaps);
            // Used as the surface degree in both directions: 1 for mode 0 and 2 for mode 1. Other
            // modes ignore it.
            int fixDim = mode + 1;
            // Branches are grouped by their path with the last index removed, so {0;0}, {0;1} and
            // {0;2} form one grid under key {0}.
            IEnumerable<IGrouping<string, GH_Path>> group = from i in branches.Paths
                                                            group i by i.CullElement().ToString();
            GH_Structure<IGH_GeometricGoo> geos = new GH_Structure<IGH_GeometricGoo>();
            foreach (IGrouping<string, GH_Path> item in group)
            {
                List<List<GH_Point>> curves = (from i in item
                                               select branches.EnsurePath(i)).ToList();
                List<int> counts = (from i in curves
                                    select i.Count).ToList();
                // Rows longer than the shortest are truncated. Example: rows of 5, 4 and 5 points
                // give minLen 4, fixLen 3 and 12 points ordered row after row.
                int minLen = counts.Min();
                List<Point3d> points = (from i in curves
                                        from j in i.Take(minLen)
                                        select j.Value).ToList();
                int fixLen = curves.Count();
                List<IGH_GeometricGoo> targetGoo = new List<IGH_GeometricGoo>();
                switch (mode)
                {
                    case 0:
                    case 1:
                        // The points form fixLen rows of minLen points, with the row count as the
                        // first direction of the surface.
                        targetGoo.Add(new GH_Surface(NurbsSurface.CreateFromPoints(points, fixLen, minLen, fixDim, fixDim)));
                        break;
                    default:
                        {
                            // A flat grid with minLen-1 by fixLen-1 faces supplies only the
                            // topology; for the 3-by-4 example that is 3 by 2 quads and 12
                            // vertices. The plane and intervals have no effect on the result,
                            // because every vertex is moved onto a grid point next.
                            Mesh mesh = Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0.0, 10.0), new Interval(2.0, 7.0), minLen - 1, fixLen - 1);
                            for (int j = 0; j < points.Count; j++)
                            {
                                // Vertex j takes grid point j, so the face layout follows the row
                                // order of points.
                                mesh.Vertices.SetVertex(j, points[j]);
                            }
                            List<GH_Line> edges = new List<GH_Line>();
                            switch (mode)
                            {
                                case 2:
                                    targetGoo.Add(new GH_Mesh(mesh));
                                    break;
                                case 3:
                                    {
                                        // Each topology edge is a unique edge of the mesh, so
                                        // every grid segment yields one line.
                                        MeshTopologyEdgeList tEdges = mesh.TopologyEdges;
                                        for (int k = 0; k < tEdges.Count; k++)
                                        {
                                            edges.Add(new GH_Line(tEdges.EdgeLine(k)));
                                        }
                                        targetGoo.AddRange(edges);
                                        break;
                                    }
                                case 4:
                                case 5:
                                    {
                                        // Each face's four vertex indices are looked up in points,
                                        // which hold the same positions as the mesh vertices. The
                                        // first corner is repeated so the polyline closes.
                                        foreach (MeshFace face in mesh.Faces)
                                        {
                                            Point3d[] ptlib = new Point3d[5];
                                            int p = 0;
                                            while (p < 4)
                                            {
                                                ptlib[p] = points[face[p]];
                                                p++;
                                            }
                                            ptlib[4] = ptlib[0];
                                            PolylineCurve polyline = new PolylineCurve(ptlib);
                                            // Mode 4 outputs the closed outline; mode 5 outputs a
                                            // surface through the same four corners.
                                            targetGoo.Add((mode == 4) ? new GH_Curve(polyline) : ((IGH_GeometricGoo)new GH_Surface(NurbsSurface.CreateFromCorners(ptlib[0], ptlib[1], ptlib[2], ptlib[3]))));
                                        }
                                        break;
                                    }
                            }
                            break;
                        }
                }
                Circle circle = new Circle(Plane.WorldXY, group.Count());
                GH_Path circlePath = new GH_Path(0);
                string key = item.Key;
                // A parent key of "{}" keeps the default output path {0}; any other key is parsed
                // into the output path.
                if (key != "{}")
                {
                    circlePath.FromString(key);
                }
                // Appending places every result of this grid in its key's branch.
                geos.AppendRange(targetGoo, circlePath);
            }
            da.SetDataTree(0, geos);
        }
    }
}
