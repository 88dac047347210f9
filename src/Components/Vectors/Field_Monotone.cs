using System;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Heteroptera.Components.Vectors.B
{
    /// <summary>
    /// Uniform field: the same vector at every point.
    /// </summary>
    public class Field_Monotone : GH_FieldElement
    {
        public Vector3d Vector { get; private set; }

        public Field_Monotone(Vector3d vector)
        {
            Vector = vector;
        }

        public override IGH_FieldElement Duplicate()
        {
            return new Field_Monotone(Vector) { IsLimited = IsLimited, Limits = Limits };
        }

        public override Vector3d Force(Point3d location) => Vector;

        public override Guid ElementGuid => new Guid("{5C0E3F6A-2B7D-4E41-9A8C-3D1F6B2E7A90}");

        public override BoundingBox BoundingBox => BoundingBox.Empty;
    }
}
