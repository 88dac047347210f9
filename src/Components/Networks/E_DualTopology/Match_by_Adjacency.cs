/*
 * Matches a list of geometries against a list of points, treating a point as matched when it lies
 * within the given distance of a geometry, and outputs the match in both directions. The
 * right-click menu stores a mode that BeforeSolveInstance reads once per solution. SolveInstance
 * then sends each geometry through Match, which dispatches on the geometry's type to a
 * closest-point test that uses the distance field. The two outputs are built as trees in
 * multi-match mode and as flat lists in single-match modes.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Grasshopper.Kernel.Types.Transforms.Morph;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using SquishyXMorphs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xform;

namespace Heteroptera.Components.Networks.E_DualTopology
{
    public class Match_By_Adjacency : Heteroptera_Component
	{
		/// <summary>
		/// Maximum match distance; it is read from input D before any matching, and every match
		/// overload reads it.
		/// </summary>
		double Limit;
		int matchmode;
		/// <summary>
		/// Turns an index into an output item; in mode 1 a -1 becomes a null item, in mode 2 it
		/// stays -1.
		/// </summary>
		Func<int, GH_Integer> numer;
		public Match_By_Adjacency() : base("MatchAdjacents", "Indicates which geometry is closest to which point and the reverse.\nIt determines which points and geometries are associated with each other.\nTo match, the given point must be as close as the given distance.") { }
		protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
			base.AppendAdditionalComponentMenuItems(menu);
			var matchmode = GetValue("match", 0);
			GH_DocumentObject.Menu_AppendItem(menu, "Multi-Match", matcher, true, matchmode == 0).ToolTipText = "Gives a tree and allocates one branch to each match that contains all the matched indexes";
			GH_DocumentObject.Menu_AppendItem(menu, "Single-Match with null", matcher, true, matchmode == 1).ToolTipText = "Gives a list corresponding to the first matched item, and if no item is matched, a null will be set for filling the gap";
			GH_DocumentObject.Menu_AppendItem(menu, "Single-Match with -1", matcher, true, matchmode == 2).ToolTipText = "Gives a list corresponding to the first matched item, and if no item is matched, (-1) will be set for filling the gap";
		}
		/// <summary>
		/// Picks the mode from the last character of the clicked item's text: "Multi-Match" ends in
		/// 'h' (0), "...with null" ends in 'l' (1), "...with -1" ends in '1' (2).
		/// </summary>
		void matcher(object sender, EventArgs e) {
			RecordUndoEvent("Matching Mode");
			var ind = "hl1".IndexOf(sender.ToString().Last());
			SetValue("match", ind);
			// Expiring the solution makes BeforeSolveInstance run again with the new mode.
			ExpireSolution(true);
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager) {
			pManager.AddGeometryParameter("Boundaries", "G", "Geometry to match", GH_ParamAccess.list);
			pManager.AddPointParameter("Point", "P", "Points to match", GH_ParamAccess.list);
			pManager.AddNumberParameter("Distance", "D", "Distance to Match", GH_ParamAccess.item, 1);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
			pManager.Register_IntegerParam("Point Index", "G→P", "The indexes points of corresponded to each geometries.");
			pManager.Register_IntegerParam("Boundary Index", "P→G", "The Indexes of geometries corresponded to each point.");
		}
		bool ClosedTo(Curve c, P p)
			=> c.ClosestPoint(p.Location, out double t, Limit);
		protected override void BeforeSolveInstance() {
			base.BeforeSolveInstance();
			matchmode = GetValue("match", 0);
			Message = matchmode == 0 ? "Multi-Match" : "Single-Match";
			numer = matchmode == 1 ? (i => i == -1 ? default : new(i)) : (i => new(i));
		}
		protected override void SolveInstance(IGH_DataAccess DA) {
			var GeometryList = new List<IGH_GeometricGoo>();
			var PointList = new List<Point3d>();
			DA.GetDataList(0, GeometryList);
			DA.GetDataList(1, PointList);
			var points = PointList.Select((x, i) => new P(x, i)).ToList();
			var outs = new GH_Structure<GH_Integer>();
			var outg = new GH_Structure<GH_Integer>();
			var prepath = DA.ParameterTargetPath(0);
			DA.GetData(2, ref Limit);
			// In multi-match mode, each geometry gets branch prepath+i listing its matched point
			// indices, and each point gets branch prepath+j listing its geometry indices.
			if (matchmode == 0) {
				for (var cc_index = 0; cc_index < GeometryList.Count; cc_index++) {
					var g = GeometryList[cc_index];
					var geopath = prepath.AppendElement(cc_index);
					// EnsurePath keeps a branch for each geometry, even one with no matched
					// points, so branch order follows the geometry order.
					outs.EnsurePath(geopath);
					var matched = (Match(g, points)).ToList();
					// Each point records every geometry that matched it, for the reverse output.
					matched.ForEach(i => i.REL.Add(cc_index));
					outs.AppendRange(matched.Select(i => new GH_Integer(i.Index)), geopath);
				}
				points.ForEach(i => {
					outg.AppendRange(i.REL.Select(a => new GH_Integer(a)), prepath.AppendElement(i.Index));
				});
			} else {
				// In single-match mode, each geometry yields one item: its first matched point in
				// input order, or -1.
				for (var index = 0; index < GeometryList.Count; index++) {
					var g = GeometryList[index];
					var matched = Match(g, points);
					foreach (var i in matched)
						i.Pair = index;
					outs.Append(numer(matched.Length != 0 ? matched.First().Index : -1), prepath);
				}
				outg.AppendRange(points.Select(i => numer(i.Pair)), prepath);
			}
			DA.SetDataTree(0, outs);
			DA.SetDataTree(1, outg);
		}
		P[] match(Curve c, List<P> pp) {
			return pp.Where(p => c.ClosestPoint(p.Location, out double t, Limit)).ToArray();
		}
		P[] match(Mesh m, List<P> pp) {
			// The mesh overload returns a face index, or -1 when no face lies within Limit.
			return pp.Where(p => m.ClosestPoint(p.Location, out var _, Limit) >= 0).ToArray();
		}
		P[] match(IEnumerable<Curve> cc, List<P> pp) {
			return pp.Where(p => cc.Any(c => c.ClosestPoint(p.Location, out double t, Limit))).ToArray();
		}
		/// <summary>
		/// Builds the hatch's display curves and matches the points against any of them.
		/// </summary>
		P[] match(Hatch h, List<P> pp) {
			h.CreateDisplayGeometry(new HatchPattern(), 1, out var c, out var l, out var b);
			return match(c, pp);
		}
		/// <summary>
		/// Geometry types not listed here match no points.
		/// </summary>
		P[] Match(IGH_GeometricGoo g, List<P> pp) {

			switch (g) {
				case GH_Curve gc: return match(gc.Value, pp);
				case GH_Mesh gm: return match(gm.Value, pp);
				case GH_Brep gb: return pp.Where(i => gb.Value.ClosestPoint(i.Location, out _, out _, out _, out _, Limit, out _)).ToArray();
				case GH_Surface gs: return pp.Where(i => gs.Value.ClosestPoint(i.Location, out _, out _, out _, out _, Limit, out _)).ToArray();
				case GH_Line gl: return match(gl.Value.ToNurbsCurve(), pp);
				case GH_Rectangle gr: return match(gr.Value.ToNurbsCurve(), pp);
				case GH_Circle gr: return match(gr.Value.ToNurbsCurve(), pp);
				// The box becomes a mesh with one face per side before the mesh test.
				case GH_Box gr: return match(Mesh.CreateFromBox(gr.Value, 1, 1, 1), pp);
				case GH_TwistedBox gr: return match(gr.ToMesh(), pp);
				case GH_Point gr: return pp.Where(i => gr.Value.DistanceTo(i.Location) <= Limit).ToArray();
				case GH_GeometricGoo<Hatch> gr: return match(gr.Value, pp);
				default: return new P[0];
			}
		}

		protected override System.Drawing.Bitmap Icon => Resources.Match_Boundries;
		public override Guid ComponentGuid => new Guid("{977C3A09-4282-4B0E-BD4E-7D95A7CFFF5D}");
	}
}
