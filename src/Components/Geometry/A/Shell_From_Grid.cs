/*
 * Turns a tree of points into grids and builds one kind of output per grid, chosen from the
 * context menu: a degree 2 or 3 NURBS surface, a mesh, the mesh's edge lines, closed quad
 * polylines, or four-corner surfaces. Branches that share a parent path are the rows of one grid,
 * and each row is cut to the length of the shortest so the grid is rectangular. The mesh-based
 * modes start from a flat plane mesh with the right number of faces and move its vertices onto the
 * grid points. The quad modes read face corners back from the same point list. Results go to a
 * branch named after the grid's parent path.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Heteroptera.Components.Geometry.A
{
    public class Shell_From_Grid : Heteroptera_Component
    {
        /// <summary>
        /// Index of Mesh in _mod, used when no mode has been stored yet.
        /// </summary>
        private const int Defmod = 2;

        /// <summary>
        /// Positions in this list are the mode numbers stored under "referenceAll" and tested in
        /// SolveInstance, so the order must not change.
        /// </summary>
        private readonly List<string> _mod = new List<string> { M0, M1, M2, M3, M4, M5 };

        private const string M0 = "Surface D2";
        private const string M1 = "Surface D3";
        private const string M2 = "Mesh";
        private const string M3 = "Lattice";
        private const string M4 = "Frames";
        private const string M5 = "Panels";

        public Shell_From_Grid() : base("Shell", "Create Surface, Mesh or net from a Tree of points")
        {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.shell;

        public override Guid ComponentGuid => new Guid("{1e5d93bd-f364-438a-9f95-63b9a8f53935}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            for (int i = 0; i < _mod.Count; i++)
            {
                Menu_AppendItem(menu, _mod[i], Menu_Clicked, true, GetValue("referenceAll", Defmod) == i);
            }

        }
        void Menu_Clicked(Object sender, EventArgs e)
        {

            RecordUndoEvent("Outmode");

            // The item text is looked up in _mod, and a text that is not in the list would store
            // -1.
            SetValue("referenceAll", _mod.IndexOf(sender.ToString()));
            ExpireSolution(true);
        }
        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "a Point tree as the initiative grid", GH_ParamAccess.tree);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_GeometryParam(Properties.Resources.GeoSub, "G", "Surface , Mesh or lattice, which is created by grid", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var xv = new GH_Structure<Grasshopper.Kernel.Types.GH_Point>();
            var mod = GetValue("referenceAll", Defmod);
            Message = _mod[mod];
            da.GetDataTree(0, out xv);
            xv.Simplify(GH_SimplificationMode.CollapseAllOverlaps);
            // Surface degree in both directions: mode 0 gives 2 and mode 1 gives 3.
            int mod2 = mod + 1;
            // Dropping the last index groups sibling branches. {0;0}, {0;1} and {0;2} all share
            // the key {0} and become the three rows of one grid. Single-index paths such as {0}
            // and {1} share the empty key {}.
            var groups = xv.Paths.GroupBy(i => i.CullElement().ToString());

            GH_Structure<IGH_GeometricGoo> shell = new GH_Structure<IGH_GeometricGoo>();
            foreach (var group in groups)
            {
                var grid = group.Select(i => xv.get_DataList(i)).ToArray();
                List<int> ji = grid.Select(i => i.Count).ToList(); // ji is collection of count of val in each row
                int minji = ji.Min();
                // Rows are cut to the shortest row and flattened row by row. Rows of 5, 6 and 5
                // points give minji 5 and 15 points, and the sixth point of the middle row is
                // dropped.
                var pnts = grid.SelectMany(i => i.Take(minji).Select(j => j.Value)).ToList();
                var cou = grid.Count();
                List<IGH_GeometricGoo> list = new List<IGH_GeometricGoo>();

                //surface or mesh has particular amount of control points in each direction, 
                //to consider extra-points in this case, we use count to delete extra-point here,
                if (mod < 2)
                {//create surface from grid

                    // The surface has cou rows of minji control points each, with the same degree
                    // in both directions.
                    list.Add(new Grasshopper.Kernel.Types.GH_Surface(NurbsSurface.CreateFromPoints(pnts, cou, minji, mod2, mod2)));

                }
                else
                {
                    // A plane mesh with minji - 1 by cou - 1 faces has minji × cou vertices, one
                    // per grid point. Its size and placement do not matter because every vertex is
                    // overwritten below. The grid layout relies on the mesh's vertex order
                    // matching the row-by-row order of pnts.
                    var mshpl = Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0, 10), new Interval(2, 7), minji - 1, cou - 1);
                    // however  it can be optimize by use of new Mesh() and assigning all properties ,it`s difficult, so we use method above
                    for (int i = 0; i < pnts.Count(); i++)
                    {
                        mshpl.Vertices.SetVertex(i, pnts[i]);
                    }

                    var mshln = new List<Grasshopper.Kernel.Types.GH_Line>();
                    switch (mod)
                    {
                        case 2:
                            list.Add(new Grasshopper.Kernel.Types.GH_Mesh(mshpl));
                            break;
                        case 3:
                            var Mtopl = mshpl.TopologyEdges;
                            for (int i = 0; i < Mtopl.Count; i++)
                            {
                                mshln.Add(new Grasshopper.Kernel.Types.GH_Line(Mtopl.EdgeLine(i)));
                            }
                            list.AddRange(mshln);
                            break;
                        case 4:
                        case 5:

                            // Face corner indices are vertex indices, and these equal indices into
                            // pnts because vertex i was set to pnts[i]. The fifth point repeats
                            // the first to close the polyline.
                            foreach (var item in mshpl.Faces)
                            {
                                var xy = new Point3d[5];
                                for (int i = 0; i < 4; i++)
                                {
                                    xy[i] = pnts[item[i]];
                                }
                                xy[4] = xy[0];
                                var pql = new PolylineCurve(xy);
                                // Mode 4 outputs the closed quad outline, and mode 5 outputs a
                                // surface through its four corners.
                                list.Add(mod == 4 ? new Grasshopper.Kernel.Types.GH_Curve(pql) : (IGH_GeometricGoo)new Grasshopper.Kernel.Types.GH_Surface(NurbsSurface.CreateFromCorners(xy[0], xy[1], xy[2], xy[3])));

                            }
                            break;
                    }

                }

                // The empty key falls back to branch {0}. Any other key is parsed back into a
                // path, so a grid built from {0;0} to {0;2} lands on {0}.
                var axish = new GH_Path(0);
                var axsh = group.Key;
                if (axsh != "{}")
                {
                    axish.FromString(axsh);
                }

                shell.AppendRange(list, axish);

            }

            da.SetDataTree(0, shell);
        }

    }
}
