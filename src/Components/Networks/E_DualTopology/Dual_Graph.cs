/*
 * Builds the dual of a set of adjacent polygons. Every distinct vertex shared by three or more
 * polygons becomes a closed dual face through those polygons' centers, ordered by angle around the
 * vertex. It also outputs the merged vertex list, the polygon centers, a node graph of the polygon
 * edges and a cell graph that links polygons sharing an edge. Vertices and edges are matched by
 * exact coordinate equality, so touching polygons must use identical corner points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Documentation;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Networks.E_DualTopology;

/// <inheritdoc />
public class Dual_Graph : Heteroptera_Component
{
    /// <inheritdoc />
    public Dual_Graph()
        : base("DualGraph", "Compute the dual graph of set of adjacent polygonal regions") { }

    /// <inheritdoc />
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddCurveParameter("Polygons", "P", "Input Polygons", GH_ParamAccess.list);
    }

    /// <inheritdoc />
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddCurveParameter("Dual Graph", "D", "Dual graph as polygons", GH_ParamAccess.list);
        pManager.Register_PointParam("Vertices", "V", "The integrated collection of all vertices in topological order");
        pManager.Register_PointParam("Centers", "C", "The center points (the average point of all vertices of each polygon) regarded as the vertices in dual graph");
        pManager.RegisterParam(ParamTopo.Param_NN());
        pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Cell));
    }

    /// <inheritdoc />
    protected override void SolveInstance(IGH_DataAccess DA)
    {
        var dualCurves = new List<Curve>();
        var curves = new List<Curve>();
        // With no curves nothing is written.
        if (!DA.GetDataList(0, curves)) return;

        var polygons = new List<Polyline>();
        foreach (var curve in curves)
        {
            // A single non-polyline curve aborts the whole solve with no partial output.
            if (!curve.TryGetPolyline(out var polyline))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All input curves must be polygon !!!");
                return;
            }
            polygons.Add(polyline);
        }

        // Distinct merges only points with exactly equal coordinates; the later Array.IndexOf
        // lookups depend on this same equality.
        var vertices = polygons.SelectMany(polyline => polyline).Distinct().ToArray();
        foreach (var vertex in vertices)
        {
            // centers of all polygons touching this vertex
            var centers = polygons
                .Where(polyline => vertex.DistanceToSquared(polyline.ClosestPoint(vertex)) <= 1e-12)
                .Select(polyline => polyline.CenterPoint())
                .ToList();

            // The plane fitted through the centers fixes the sense of rotation, so the signed
            // angles below share one orientation.
            new PolylineCurve(centers).TryGetPlane(out var plane);
            var angles = new double[centers.Count];
            // Angles are measured from the first center, which gets 0 and therefore stays first
            // after sorting.
            for (var n = 0; n < centers.Count; n++)
                angles[n] = Vector3d.VectorAngle(centers[n] - vertex, centers[0] - vertex, plane);

            var sorted = centers.ToArray();
            // Sorts the center array in step with the angle keys, giving a loop around the vertex.
            Array.Sort(angles, sorted);

            var loop = new List<Point3d>(sorted);
            loop.Add(loop[0]);
            // Needs at least three centers: a vertex inside a grid of four quads gives 4 centers
            // and a 5-point closed quad, while a border vertex shared by two polygons gives 3
            // points and is skipped.
            if (loop.Count > 3)
                dualCurves.Add(new Polyline(loop).ToPolylineCurve());
        }

        DA.SetDataList(0, dualCurves);
        // Each polygon's edges by vertex index: they link the vertices, and the polygons that
        // share one are linked in the dual graph.
        var edges = polygons.Select(polyline => polyline.GetSegments().Select(s => new TC(-1, Array.IndexOf(vertices, s.From), Array.IndexOf(vertices, s.To))).ToList()).ToList();
        // For each polygon i, every earlier polygon j that holds an equal edge value gives one
        // link (j, i), so each adjacent pair appears once, e.g. polygons 0 and 2 sharing an edge
        // give TC(-1, 0, 2).
        var links = edges.SelectMany((a, i) => Enumerable.Range(0, i).Where(j => a.Intersect(edges[j]).Any()).Select(j => new TC(-1, j, i))).ToList();
        var path = DA.ParameterTargetPath(0);
        DA.SetDataList(1, vertices);
        DA.SetDataList(2, polygons.Select(polyline => polyline.CenterPoint()));
        // Node graph over all merged vertices, built from every polygon segment.
        DA.SetDataTree(3, new GraphNet(edges.SelectMany(i => i).ToList(), vertices.Length).Topology.ToTree(path));
        // Cell graph with one node per input polygon, in input order.
        DA.SetDataTree(4, new GraphNet(links, polygons.Count).Topology.ToTree(path));
    }

    /// <inheritdoc />
    protected override Bitmap Icon => Resources.dual24w;

    /// <inheritdoc />
    public override Guid ComponentGuid => new Guid("4EA89768-639B-49F0-8806-98FB98CD66E3");
}
