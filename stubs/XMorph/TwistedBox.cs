// Stand-in for the host's twisted box: eight corners (the bottom four counter-clockwise, then the
// top four above them, as a Box gives its corners) that need not stay a box.
using System.Linq;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;

namespace SquishyXMorphs
{
    public class GH_TwistedBox : GH_GeometricGoo<Point3dList>
    {
        public GH_TwistedBox() { }
        public GH_TwistedBox(Point3dList corners) : base(corners) { }

        public override IGH_Goo Duplicate() => new GH_TwistedBox(m_value?.Duplicate());
        public override string TypeName => "Twisted Box";
        public override string ToString() => m_value == null ? "<null>" : $"Twisted Box {new GH_Point(m_value[0])} {new GH_Point(m_value[6])}";
        public override BoundingBox Boundingbox => m_value == null ? BoundingBox.Empty : new BoundingBox(m_value);

        /// <summary>The six quad faces of the box.</summary>
        public Mesh ToMesh()
        {
            var mesh = new Mesh();
            foreach (var p in m_value) mesh.Vertices.Add(p);
            foreach (var f in new[] { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 },
                                      new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } })
                mesh.Faces.AddFace(f[0], f[1], f[2], f[3]);
            mesh.Normals.ComputeNormals();
            return mesh;
        }

        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) != typeof(Mesh)) return base.CastTo(ref target);
            target = (Q)(object)ToMesh();
            return true;
        }
    }
}
