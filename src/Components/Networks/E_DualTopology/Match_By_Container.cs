/*
 * Finds which input points lie inside which input containers and reports the links both ways, as
 * point indexes per container and container indexes per point. Each container is sent by geometry
 * type to a Match overload: closed planar curves use planar containment, and meshes and solid
 * breps use an inside test. Hatches and trimmed surfaces use a closest-point test on the face.
 * BeforeSolveInstance must run before SolveInstance, because it loads the tolerance, the stored
 * match mode and the numer converter that SolveInstance reads.
 */
using System;

using System.Linq;
using System.Drawing;
using System.Linq.Expressions;


using System.Collections.Generic;


using System.Windows.Forms;



using Rhino.DocObjects;
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;


using Heteroptera.Kernel.Topology;
using SquishyXMorphs;
using Heteroptera.Components.Vectors.A_Vectors;


namespace Heteroptera.Components.Networks.E_DualTopology
{
    public class Match_By_Container : Heteroptera_Component
    {
        public Match_By_Container() : base
        (
          "MatchContainers", "This component indicates which containers contain which items and which items belong to which containers.\nIt determines which items and containers are associated with each other."
        ) { }

        /// <summary>
        /// Matching mode read from the stored "match" value: 0 builds trees of every match, 1 and 2
        /// build flat lists.
        /// </summary>
        int matchmode;
        /// <summary>
        /// Replaced by the document tolerance in BeforeSolveInstance before each solve.
        /// </summary>
        double tol = 0.01;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Containers", "G", "Containers to match", GH_ParamAccess.list);
            pManager.AddPointParameter("Points", "P", "Points to match", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntegerParam("Point Index", "G→P", "The geometries' indexes matched with each point. To match, points must be within the geometry.");
            pManager.Register_IntegerParam("Geometry Index", "P→G", "The Indexes of geometries matched with each Point. To match, points must be within the geometry.");
        }



        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            int v = GetValue("match", 0);
            // The menu item text also picks the mode: matcher keys on the last character of this
            // text, so the three labels must keep distinct final characters.
            Menu_AppendItem(menu, "Multi-Match", matcher, true, v is 0).ToolTipText = "Gives a tree and allocates one branch to each match that contains all the matched indexes";
            Menu_AppendItem(menu, "Single-Match with null", matcher, true, v is 1).ToolTipText = "Gives a list corresponding to the first matched item, and if no item is matched, a null will be set for filling the gap";
            Menu_AppendItem(menu, "Single-Match with -1", matcher, true, v is 2).ToolTipText = "Gives a list corresponding to the first matched item, and if no item is matched, (-1) will be set for filling the gap";
        }
        void matcher(object sender, EventArgs e)
        {
            RecordUndoEvent("Matching Mode");
            // The last character of the clicked item's text is looked up in "hl1": "Multi-Match"
            // ends in 'h' (0), "...with null" ends in 'l' (1) and "...with -1" ends in '1' (2).
            char c = sender.ToString().Last();
            SetValue("match", "hl1".IndexOf(c));
            ExpireSolution(true);
        }

        Rhino.DocObjects.HatchPattern _solid;
        /// <summary>
        /// Created on first use and then cached, so every hatch conversion reuses one pattern
        /// instance.
        /// </summary>
        Rhino.DocObjects.HatchPattern SOLID => _solid ?? (_solid = new Rhino.DocObjects.HatchPattern());

        /// <summary>
        /// Turns a point index into output data, with -1 meaning no match; BeforeSolveInstance sets
        /// it from the mode.
        /// </summary>
        Func<int, GH_Integer> numer;

        P[] Match(Rhino.Geometry.Curve[] cc, List<P> pp)
        {
            if (cc.Length == 1) return Match(cc[0], pp);

            var c = cc[0];
            var mc = cc.Skip(1).ToArray();
            // Every loop is tested on the first curve's plane; if that curve is not planar within
            // tolerance, nothing matches.
            if (!c.TryGetPlane(out Plane plane, tol)) return new P[0];

            // A point matches only if it is strictly inside every curve, so points lying on a
            // curve fall out.
            return pp.Where(p => c.Contains(p.Location, plane, tol) is PointContainment.Inside && mc.All(i => i.Contains(p.Location, plane, tol) is PointContainment.Inside)).ToArray();
        }




        P[] Match(Brep s, List<P> pp)
        {
            // Solid breps use a non-strict inside test, so points on the skin within tolerance
            // still count.
            if (s.IsSolid)
    
                return pp.Where(p => s.IsPointInside(p.Location, tol, false)).ToArray();

            // An open brep is accepted only as a single planar face, whose joined edge loops are
            // then tested like closed curves.
            if (!s.IsSurface) return new P[0];
            if (!s.Faces.Single().IsPlanar()) return new P[0];

            return Match(Rhino.Geometry.Curve.JoinCurves(s.Edges.Select(i => i.EdgeCurve)), pp);
        }
        protected override void BeforeSolveInstance()
        {
            tol = DocumentTolerance();

            matchmode = GetValue("match", 0);
            Message = matchmode is 0 ? "Multi-Match" : "Single-Match";
            // Mode 1 maps -1 to null to leave a gap, while modes 0 and 2 keep every integer as it
            // is.
            numer = matchmode is 1 ? i => i == -1 ? null : new GH_Integer(i) : (Func<int, GH_Integer>)(i => new GH_Integer(i));
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var gg = new List<IGH_GeometricGoo>();
            var pp = new List<Rhino.Geometry.Point3d>();

            DA.GetDataList(0, gg);
            DA.GetDataList(1, pp);

            // Pairs each point with its position i in the input list, so the outputs report the
            // original indexes.
            var ff = pp.Select((x, i) => new P(x, i)).ToList();


            GH_Structure<GH_Integer> p2c = new GH_Structure<GH_Integer>();
            GH_Structure<GH_Integer> c2p = new GH_Structure<GH_Integer>();

            var prepath = DA.ParameterTargetPath(0);

            if (matchmode is 0)
            {
                int cc_index = 0;

                while (cc_index < gg.Count)
                {
                    var g = gg[cc_index];
                    var rs = prepath.AppendElement(cc_index);


                    var m = Match(g, ff).ToList();
                    // Each matched point records this container index, which the per-point tree is
                    // built from below.
                    m.ForEach(i => i.REL.Add(cc_index));
                    p2c.AppendRange(m.Select(i => new GH_Integer(i.Index)), rs);
                    cc_index++;
                }

                // Example: with prepath {0}, if container 2 holds points 1 and 4, branch {0;2}
                // gets 1,4 and branches {0;1} and {0;4} each get 2.
                ff.ForEach(i => c2p.AppendRange(i.REL.Select(a => new GH_Integer(a)), prepath.AppendElement(i.Index)));
            }
            else
            {
                for (int i = 0; i < gg.Count; i++)
                {
                    var g = gg[i];
                    var m = Match(g, ff);
                    // When several containers hold a point, the later container overwrites Pair,
                    // so the highest index wins.
                    foreach (var j in m) j.Pair = i;
                    // One item per container: the index of its first matched point, or -1 (null in
                    // mode 1) when it holds none.
                    p2c.Append(numer(m.Length == 0 ? -1 : m.First().Index), prepath);
                }

                c2p.AppendRange(ff.Select(i => numer(i.Pair)), prepath);
            }

            DA.SetDataTree(0, p2c);
            DA.SetDataTree(1, c2p);
        }


        P[] Match(Rhino.Geometry.Curve c, List<P> pp)
        {
            if (!c.TryGetPlane(out Plane plane, tol))
            {

                return new P[0];
            }


            // Points on the curve itself return Coincident rather than Inside and do not match.
            return pp.Where(i => c.Contains(i.Location, plane, tol) is PointContainment.Inside).ToArray();
        }
        P[] Match(Mesh m, List<P> pp)
        {
            return pp.Where(i => m.IsPointInside(i.Location, tol, false)).ToArray();
        }
        bool Match(BrepFace m, Point3d p)
        {
            m.ClosestPoint(p, out double u, out double v);
            // The point must lie on the face's surface within tolerance, because ClosestPoint
            // alone would project any point onto it.
            if (m.PointAt(u, v).DistanceTo(p) > tol) return false;
            // Interior and boundary points both count; only trimmed-away regions are rejected.
            return m.IsPointOnFace(u, v) != PointFaceRelation.Exterior;
        }


        /// <summary>
        /// Only listed geometry types can contain points; any other goo, open curves and open
        /// meshes all match nothing.
        /// </summary>
        P[] Match(IGH_GeometricGoo g, List<P> pp)
        {

            P[] output = new P[0];

            switch (g)
            {
                case GH_Curve GC:
                    output = GC.Value.IsClosed ? Match(GC.Value, pp) : output;
                    break;
                case GH_Circle GO:
                    output = Match(GO.Value.ToNurbsCurve(), pp);
                    break;
                case GH_Rectangle GR:
                    output = Match(GR.Value.ToNurbsCurve(), pp);
                    break;
                case GH_Mesh GM:
                    output = GM.Value.IsClosed ? Match(GM.Value, pp) : output;
                    break;
                case GH_Box GB:
                    // The box is turned into a closed mesh with one division per side so it can
                    // reuse the mesh inside test.
                    output = Match(Rhino.Geometry.Mesh.CreateFromBox(GB.Value, 1, 1, 1), pp);
                    break;
                case GH_TwistedBox GTB:
                    output = Match(GTB.ToMesh(), pp);
                    break;
                case GH_Brep GBR:
                    output = Match(GBR.Value, pp);
                    break;
                case GH_GeometricGoo<Hatch> GH:
                    output = pp.Where(i => Match(face(GH.Value), i.Location)).ToArray();
                    break;
                case GH_Surface GS:
                    output = pp.Where(i => Match(GS.Face, i.Location)).ToArray();
                    break;
            };

            return output;
        }

        BrepFace face(Hatch h)
        {
            // Only the brep from the display geometry is used; its single face becomes the region
            // tested by the face overload.
            h.CreateDisplayGeometry(SOLID, 1, out Curve[] e, out Line[] f, out Brep b);
            return b.Faces.Single();
        }

        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.Match_Region;
        public override Guid ComponentGuid => new Guid("{BF62CD0A-28DA-4C66-818E-0DF66096936A}");
    }
}
