/*
 * Rotates the base field's vector at each point about the Axis field's vector there, by an angle
 * from the Rotary field's length times Factor.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Heteroptera.Kernel.FieldBasis
{
    class Field_Rotate : GH_FieldElement
    {
        public GH_Field BaseField;
        public GH_Field Axis;
        public GH_Field Rotary;
        public double Factor;

        public override IGH_FieldElement Duplicate()
        {
            return new Field_Rotate()
            {
                BaseField = BaseField,
                Axis = Axis,
                Rotary = Rotary,
                Factor = Factor
            };
        }

        public override Vector3d Force(Point3d location)
        {
            Vector3d x = BaseField.TensorAt(location);
            Vector3d axis = Axis.TensorAt(location);
            // With Rotary null the angle is just Factor. Otherwise, for example, length 0.5 and
            // Factor 2 give 1 radian.
            double angle = (Rotary?.TensorAt(location).Length ?? 1) * Factor;
            // Rotating a copy about the axis field's vector leaves BaseField untouched.
            x.Rotate(angle,axis);
            return x;
        }

        public override Guid ElementGuid { get; } = new Guid();
        public override BoundingBox BoundingBox { get; } = new BoundingBox();
    }
}
