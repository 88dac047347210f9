/*
 * Extracts the full node, edge and cell adjacency of a Mesh or Brep and writes it as nine
 * integer-index trees. SolveInstance reads one geometry item and picks a branch by the wrapper's
 * type name. It then fills nine parallel lists, where each list entry holds the indices related to
 * one node, edge or face. The lists go to the outputs in the node-node, node-edge, node-cell,
 * edge-node, edge-edge, edge-cell, cell-node, cell-edge, cell-cell order in which the output
 * parameters are registered. Any other geometry type stops the solve with an error message.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Networks.A_Primitive
{
    public class Network_From_Geometry : Heteroptera_Component
    {
        public Network_From_Geometry() : base("GeoNet", "Create a network topology from Mesh or Brep") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Mesh or Brep from which to extract topology", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The registration order fixes the indices used by the output loop at the end of
            // SolveInstance, so reordering these lines means reordering the output list too.
            pManager.RegisterParam(ParamTopo.Param_NN());
            pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Node, ParamTopo.state.Edge));
            pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Node, ParamTopo.state.Cell));
            pManager.RegisterParam(ParamTopo.Param_EN());
            pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Edge, ParamTopo.state.Edge));
            pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Edge, ParamTopo.state.Cell));
            pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Node));
            pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Edge));
            pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Cell));
        }
        private string namer(string s)
        {
            // Drops the first and last characters of a type name, so "{Mesh}" becomes "Mesh" for
            // the error text.
            return s.Substring(1, s.Length - 2);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_GeometricGooWrapper ghg = null;
            // Nine per-element index lists, one per output; entry k of each list belongs to node,
            // edge or face k of the source geometry.
            List<int[]> topoNvn = new List<int[]>();
            List<int[]> topoNen = new List<int[]>();
            List<int[]> topoNcn = new List<int[]>();
            List<int[]> topoEnv = new List<int[]>();
            List<int[]> topoEve = new List<int[]>();
            List<int[]> topoEfe = new List<int[]>();
            List<int[]> topoCev = new List<int[]>();
            List<int[]> topoCee = new List<int[]>();
            List<int[]> topoCef = new List<int[]>();

            _ = DA.GetData(0, ref ghg);

            List<Point3d> breppts = new List<Point3d>();

            // The wrapper's TypeName carries the type in braces, so only the exact strings
            // "{Mesh}" and "{Brep}" are accepted.
            switch (ghg.TypeName)
            {
                case "{Mesh}":
                    var mesh = (ghg.InternalGoo as GH_Mesh).Value;
                    MeshVertexList vertices = mesh.Vertices;
                    MeshTopologyEdgeList meshedges = mesh.TopologyEdges;
                    MeshTopologyVertexList verticesT = mesh.TopologyVertices;
                    MeshFaceList facelist = mesh.Faces;
                    // Node lists are indexed by mesh vertex. A node's edge list goes through the
                    // topology vertex that the mesh vertex maps to, because topology edges are
                    // numbered against topology vertices.
                    for (int i = 0; i < vertices.Count; i++)
                    {
                        topoNvn.Add(vertices.GetConnectedVertices(i));
                        topoNcn.Add(vertices.GetVertexFaces(i));
                        int topo = verticesT.TopologyVertexIndex(i);
                        topoNen.Add(verticesT.ConnectedEdges(topo));
                    }

                    for (int i = 0; i < facelist.Count; i++)
                    {
                        MeshFace thef = facelist[i];
                        // Cell-node entries keep the face's own vertex order: three entries for a
                        // triangle and four for a quad.
                        List<int> verts = new List<int> { { thef.A }, { thef.B }, { thef.C } };
                        if (thef.IsQuad) { verts.Add(thef.D); }
                        topoCev.Add(verts.ToArray());
                        topoCee.Add(meshedges.GetEdgesForFace(i));
                        topoCef.Add(facelist.AdjacentFaces(i));
                    }

                    for (int i = 0; i < meshedges.Count; i++)
                    {
                        // Edge endpoints come back as topology vertex indices, not mesh vertex
                        // indices.
                        Rhino.IndexPair borders = meshedges.GetTopologyVertices(i);
                        topoEnv.Add(new int[2] { borders.I, borders.J });
                        topoEfe.Add(meshedges.GetConnectedFaces(i));
                        // Edge-edge neighbours are every edge at either endpoint minus the edge
                        // itself. For example, edge 3 joining vertices with edges {3,5} and {3,7}
                        // yields {5,7}.
                        List<int> edges1 = verticesT.ConnectedEdges(borders.I).ToList();
                        List<int> edges2 = verticesT.ConnectedEdges(borders.J).ToList();
                        edges1.Remove(i);
                        edges2.Remove(i);
                        topoEve.Add(edges1.Concat(edges2).ToArray());
                    }
                    break;

                case "{Brep}":
                    var brep = (ghg.InternalGoo as GH_Brep).Value;
                    var brepedges = brep.Edges;
                    BrepVertexList brepvertices = brep.Vertices;
                    // Vertex locations are kept only so their count can size the node-node list
                    // below.
                    breppts = brepvertices.Select(i => i.Location).ToList();

                    // Node-edge is filled before the edge loop because that loop reads it by
                    // vertex index to find edge neighbours.
                    topoNen.AddRange(brepvertices.Select(v => v.EdgeIndices()));
                    List<TC> listtc = new List<TC>();
                    foreach (BrepEdge e in brepedges)
                    {
                        TC tc = new TC(e.EdgeIndex, e.StartVertex.VertexIndex, e.EndVertex.VertexIndex);
                        listtc.Add(tc);
                        topoEnv.Add(tc.ToArray());
                        topoEfe.Add(e.AdjacentFaces());
                        // Gathers the edges at both endpoints and removes every occurrence of this
                        // edge, leaving its neighbouring edges.
                        List<int> edgescon = tc.ToArray().SelectMany(p => topoNen[p]).ToList();
                        edgescon.RemoveAll(i => i == e.EdgeIndex);
                        topoEve.Add(edgescon.ToArray());
                    }
                    // Node-node adjacency is derived from the collected edge records, with the
                    // vertex count giving the number of nodes.
                    topoNvn.AddRange(listtc.C2P(breppts.Count).Select(i => i.ToArray()));
                    // Replaces the node-cell list with, for each vertex, the faces adjacent to any
                    // of its edges, without repeats. This needs the edge-face list to be complete,
                    // so it must stay after the edge loop.
                    topoNcn = brepvertices.Select(v => topoNen[v.VertexIndex].SelectMany(i => topoEfe[i]).Distinct().ToArray()).ToList();
                    foreach (BrepFace f in brep.Faces)
                    {
                        // The face's adjacent-edge array is copied into a new array before being
                        // stored.
                        int[] edges = (int[])f.AdjacentEdges().Clone();
                        topoCee.Add(edges);
                        // Face vertices come from the endpoints of the face's edges and are sorted
                        // ascending, so unlike the mesh case they do not follow the face boundary
                        // order.
                        List<int> facevertices = edges.Select(i => brepedges[i]).SelectMany(i => new int[] { i.StartVertex.VertexIndex, i.EndVertex.VertexIndex }).Distinct().ToList();
                        facevertices.Sort();
                        topoCev.Add(facevertices.ToArray());
                        topoCef.Add(f.AdjacentFaces());
                    }
                    break;

                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Mesh or Brep, you just used " + namer(ghg.TypeName));
                    return;
            }

            // The order matches the registered outputs, so output[i] goes to output parameter i.
            var output = new List<List<int[]>>() { topoNvn, topoNen, topoNcn, topoEnv, topoEve, topoEfe, topoCev, topoCee, topoCef };
            // Every tree is placed under a path built from the current iteration number, so each
            // solve of this component writes into its own branch.
            var iteration = new GH_Path(DA.Iteration);
            for (int i = 0; i <= 8; i++)
                DA.SetDataTree(i, output[i].ToTree(iteration));

        }

        protected override Bitmap Icon => Resources.n_fromgeo;

        public override Guid ComponentGuid => new Guid("02b557fe-64cf-48e0-aed4-4ac2f1bdb11b");
    }
}
