/*
 * Builds lines or polylines by looking up points through index lists. The index branches are
 * grouped by their parent path. A single group applies every index list to each point branch.
 * Several groups are paired in order with the point branches. Each pair turns every index list
 * into one curve: two indices give a line, and longer lists give an open or closed polyline. Each
 * curve goes under the pair's path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;

namespace Heteroptera.Components.Networks.C_Display;

public class Topology_Embody : Heteroptera_Component
{
  public Topology_Embody() :
    base("Embody", "Create Lines or Closed Polylines from topology")
  {
  }
  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    pManager.AddIntegerParameter("Indexes", "i", "set of the point indexes (CT or RT)", GH_ParamAccess.tree);
    pManager.AddPointParameter("Points", "P", "Points, by which the lines or polylines will be constructed ",
      GH_ParamAccess.tree);

    pManager.AddBooleanParameter("Closed", "C", "If true, the created polyline will be closed", GH_ParamAccess.item,
      true);
  }


  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
  {
    pManager.Register_CurveParam("Curves", "C", "Lines(from edge topology) or Polylines(from region topology)",
      GH_ParamAccess.tree);
  }

  private Curve MakeLine(List<Point3d> p)
  {
    // Only the first two points are used.
    return new Line(p[0], p[1]).ToNurbsCurve();
  }

  private Curve MakeClosedPoly(List<Point3d> p)
  {
    // Repeats the first point to close the polyline; this changes the list passed in.
    p.Add(p[0]);

    return new global::Rhino.Geometry.Polyline(p).ToPolylineCurve();
  }

  private Curve MakeOpenPoly(List<Point3d> p)
  {
    return new global::Rhino.Geometry.Polyline(p).ToPolylineCurve();
  }


  protected override void SolveInstance(IGH_DataAccess DA)
  {
    var index = new GH_Structure<GH_Integer>();
    var gpts = new GH_Structure<GH_Point>();
    // Despite its name, true selects closed polylines.
    var bopen = true;

    DA.GetDataTree(0, out index);
    DA.GetDataTree(1, out gpts);
    DA.GetData(2, ref bopen);

    var createCurve = bopen ?
      new CreateCurve(MakeClosedPoly) :
      new CreateCurve(MakeOpenPoly);

    // One point list per input branch, in path order.
    var points = gpts.Paths.Select(i => gpts.DataList(i).Select(u => u.Value).ToList()).ToList();

    index.Simplify(GH_SimplificationMode.CollapseAllOverlaps);
    var rr = new DataTree<Curve>();
    // Groups index branches by parent path, e.g. {0;0} and {0;1} both fall under "{0}".
    var to = index.Paths.GroupBy(i => i.CullElement().ToString());
    var ppp = new List<pair>();
    if (to.Count() == 1)
    {
      gpts.Simplify(GH_SimplificationMode.CollapseAllOverlaps);
      var ins = to.First().Select(i => index.DataList(i).Select(u => u.Value).ToList()).ToList();
      // The first index list decides the curve type for the whole group; fewer than two indices
      // produce no output.
      var no = ins[0].Count;
      if (no < 2)
      {
        return;
      }

      var c2 = no == 2 ? new CreateCurve(MakeLine) : createCurve;

      // Every point branch is combined with all index lists and keeps its own path.
      ppp.AddRange(gpts.Paths.Select(b => new pair(gpts.DataList(b).Select(u => u.Value), ins, b, c2)));
    }
    else
    {
      // A single point branch is repeated so that every index group can pair with it.
      if (points.Count == 1)
      {
        for (var i = 0; i < to.Count(); i++)
        {
          points.Add(points[0]);
        }
      }

      var ppLoop = points.GetEnumerator();

      foreach (var pathOne in to)
      {
        // Groups beyond the available point branches are dropped.
        if (!ppLoop.MoveNext())
        {
          break;
        }

        // Groups whose first list has fewer than two indices are skipped.
        var noo = index.DataList(pathOne.First()).Count;
        if (noo < 2)
        {
          continue;
        }

        var c2 = noo == 2 ? new CreateCurve(MakeLine) : createCurve;


        var eoo = pathOne.Select(i => index.DataList(i).Select(u => u.Value).ToList());

        var path = new GH_Path();
        // Output curves go under the group's parent path.
        path.FromString(pathOne.Key);

        var abb = new pair(ppLoop.Current, eoo, path, c2);

        ppp.Add(abb);
      }

      ppLoop.Dispose();
    }

    ppp.ForEach(i => { rr.AddRange(i.ToCurve(), i.Path); });


    DA.SetDataTree(0, rr);
  }

  #region Properties

  protected override System.Drawing.Bitmap Icon => global::Heteroptera.Properties.Resources.networkembody;

  public override Guid ComponentGuid => new("BBE60AB6-BBE4-40EC-80B0-1BC45A7455BC");

  #endregion

  private class pair
  {
    private readonly List<Point3d> P;
    private readonly List<List<int>> N;
    private readonly CreateCurve cm;
    public GH_Path Path;

    public pair(
      IEnumerable<Point3d> p,
      IEnumerable<List<int>> n, GH_Path path, CreateCurve cm)
    {
      this.cm = cm;
      P = p.ToList();
      N = n.ToList();
      Path = path;
    }

    public List<Curve> ToCurve()
    {
      // Maps each index list to its points and builds one curve; an index outside the point list
      // throws ArgumentOutOfRangeException.
      return N.Select(u => cm(u.Select(i => P[i]).ToList())).ToList();
    }
  }

  private delegate Curve CreateCurve(List<Point3d> a);

}
