/*
 * Ties the FieldTrap base behaviour to a curve. GetDistance gives the vector from a point to its
 * closest point on the curve. GetCenter is the centre of the curve's bounding box. The curve is
 * stored as bytes on top of the base class's data.
 */
using System;
namespace Heteroptera.Kernel.FieldBasis
{
    class Field_Trap_Curve : FieldTrap
    {
        public Rhino.Geometry.Curve Constrain { get; set; }
        #region Computing Constructors

        public Field_Trap_Curve(double depth) : base(depth)
        {
        }
        public Field_Trap_Curve()
        {
        }
        #endregion

        #region Guid
        public override Grasshopper.Kernel.Types.IGH_FieldElement Duplicate()
        {
            // The copy shares the same Constrain curve object and copies Depth, Distance and
            // Charge.
            return new Field_Trap_Curve(Depth)
            {
                Constrain = Constrain,
                Distance = Distance,
                Charge = Charge
            }; 
        }
        public override Guid ElementGuid { get; } = new Guid("{FACA608A-699E-4A15-A820-D7EC1D0AA26A}");
        #endregion

        #region Methods

        public override Rhino.Geometry.Vector3d GetDistance(Rhino.Geometry.Point3d p)
        {
            // v is the curve parameter of the closest point. The returned vector runs from p to
            // that point.
            Constrain.ClosestPoint(p, out double v);
            return Constrain.PointAt(v) - p;
        }

        /// <summary>
        /// The bounding box uses no tolerance and so may be loose, which means the centre need not
        /// lie on the curve.
        /// </summary>
        public override Rhino.Geometry.Point3d GetCenter => Constrain.GetBoundingBox(false).Center;
        #endregion

        #region IO
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            byte[] nd = Grasshopper.Kernel.GH_Convert.CommonObjectToByteArray(Constrain);
            if (nd != null)
            {
                writer.SetByteArray("Constrain", nd);
            }

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Base data is read first. A missing curve then makes Read return false, even though
            // the base data has already been loaded.
            base.Read(reader);
            if (!reader.ItemExists("Constrain"))
            {
                return false;
            }
            Constrain = Grasshopper.Kernel.GH_Convert.ByteArrayToCommonObject<Rhino.Geometry.Curve>(reader.GetByteArray("Constrain"));
            return true;
        }
        #endregion
    }
}
