/*
 * Defines field elements that pull toward a constraint geometry, which is a mesh, plane, point or
 * surface, plus a wiper element that fades one field by another. Each trap subclass answers
 * GetDistance with the vector from a query point to the closest point on its constraint, and
 * GetCenter with a reference point on it. Each one saves its constraint in Duplicate, Write and
 * Read, and hands Depth, Distance and Charge to the FieldTrap base. Field_Wiper instead scales the
 * tensor of one GH_Field by the clamped strength of another.
 */
using System;
using Rhino.Geometry;


namespace Heteroptera.Kernel.FieldBasis
{
  using GH_IO.Serialization;
  using Grasshopper.Kernel;
  using Grasshopper.Kernel.Types;


  /// <summary>
  /// a field including surface constrain
  /// </summary>
  internal class Field_Trap_Mesh : FieldTrap
  {
    #region Constructor
    public Field_Trap_Mesh(double depth) : base(depth) { }
    /// <summary>
    /// Constrain stays null with this constructor, so Read or an initializer must set it before
    /// GetDistance, GetCenter or Duplicate run.
    /// </summary>
    public Field_Trap_Mesh() { }
    #endregion

    #region DuplicateObject

    public override IGH_FieldElement Duplicate()
    {
      // DuplicateMesh gives the copy its own mesh, so editing one element's geometry leaves the
      // other alone; a null Constrain throws here.
      return new Field_Trap_Mesh(this.Depth)
      {
        Constrain = this.Constrain.DuplicateMesh(),
        Distance = this.Distance,
        Charge = this.Charge,
      };
    }

    #endregion

    
    #region Properties
    /// <summary>
    /// derivation of Mesh.
    /// </summary>
    public Rhino.Geometry.Mesh Constrain { get; set; }

    #endregion

    public override Guid ElementGuid => new Guid("{C85972F5-0BF6-4021-B2EC-D0B804CCA760}");

    #region GetDistance

    /// <summary>
    /// Get Distance from any Location
    /// </summary>
    /// <param name="p"> The query Point in World Coordinate </param>
    /// <returns> Distance Vector to the target </returns>
    public override Vector3d GetDistance(Point3d p) => this.Constrain.ClosestPoint(p) - p;
    /// <summary>
    /// The bounding box is taken with accurate set to false, so the center is that of a fast,
    /// possibly loose box, not a centroid.
    /// </summary>
    public override Point3d GetCenter => this.Constrain.GetBoundingBox(false).Center;

    #endregion

    /// <summary>
    /// The mesh is stored as a byte array under "Constrain"; if the conversion yields null, nothing
    /// is written and a later Read returns false.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      {
        var pb = GH_Convert.CommonObjectToByteArray(this.Constrain);
        if (pb != null) writer.SetByteArray("Constrain", pb);
      }
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      base.Read(reader);
      // The base fields have already been read when this returns false, so the element is left
      // partly restored with whatever Constrain it had.
      if (!reader.ItemExists("Constrain")) return false;
      this.Constrain = GH_Convert.ByteArrayToCommonObject<Rhino.Geometry.Mesh>(reader.GetByteArray("Constrain"));
      return true;
    }
  }
  internal class Field_Trap_Plan : FieldTrap
  {
    public Field_Trap_Plan(double depth) : base(depth) { }
    public Field_Trap_Plan() { }

    #region DuplicateObject

    public override IGH_FieldElement Duplicate()
    {
      // Plane is a struct, so this assignment copies the value and no deep duplicate is needed.
      return new Field_Trap_Plan(this.Depth)
      {
        Constrain = this.Constrain,
        Distance = this.Distance,
        Charge = this.Charge,
      };
    }

    #endregion


    #region Properties

    /// <summary>
    /// plane constrain.
    /// </summary>
    public Rhino.Geometry.Plane Constrain { get; set; }

    #endregion

    public override Guid ElementGuid => new Guid("{1158565F-3B70-4AEC-9E38-4679E9DBC89C}");

    #region GetDistance

    /// <summary>
    /// Get Distance from any Location
    /// </summary>
    /// <param name="p"> The query Point in World Coordinate </param>
    /// <returns> Distance Vector to the target </returns>
    public override Vector3d GetDistance(Point3d p) => this.Constrain.ClosestPoint(p) - p;
    public override Point3d GetCenter => this.Constrain.Origin;

    #endregion

    public override bool Write(GH_IWriter writer)
    {

      // The plane is saved as origin, X axis and Y axis, nine doubles in all; the normal is not
      // stored because the Plane constructor in Read rebuilds it. The key "Phi" holds XAxis.Y and
      // must match the key Read uses.
      writer.SetDouble("CX", this.Constrain.OriginX);
      writer.SetDouble("CY", this.Constrain.OriginY);
      writer.SetDouble("CZ", this.Constrain.OriginZ);
      writer.SetDouble("XX", this.Constrain.XAxis.X);
      writer.SetDouble("Phi", this.Constrain.XAxis.Y);
      writer.SetDouble("XZ", this.Constrain.XAxis.Z);
      writer.SetDouble("YX", this.Constrain.YAxis.X);
      writer.SetDouble("YY", this.Constrain.YAxis.Y);
      writer.SetDouble("YZ", this.Constrain.YAxis.Z);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      var o = Rhino.Geometry.Point3d.Origin;
      o.X = reader.GetDouble("CX");
      o.Y = reader.GetDouble("CY");
      o.Z = reader.GetDouble("CZ");
      var x = Rhino.Geometry.Vector3d.Zero;
      x.X = reader.GetDouble("XX");
      x.Y = reader.GetDouble("Phi");
      x.Z = reader.GetDouble("XZ");
      var y = Rhino.Geometry.Vector3d.Zero;
      y.X = reader.GetDouble("YX");
      y.Y = reader.GetDouble("YY");
      y.Z = reader.GetDouble("YZ");
      // The origin and the two axes rebuild the plane, e.g. x=(1,0,0) and y=(0,1,0) at origin
      // (0,0,0) give the world XY plane with normal (0,0,1). The keys are read before the base
      // fields, the same order Write uses.
      this.Constrain = new Rhino.Geometry.Plane(o, x, y);
      return base.Read(reader);
    }
  }
  internal class Field_Trap_Point : FieldTrap
  {
    #region Constructor
    public Field_Trap_Point(double depth) : base(depth) { }
    public Field_Trap_Point() { }
    #endregion

    #region DuplicateObject

    public override IGH_FieldElement Duplicate()
    {
      // Point3d is a struct, so the constraint is copied by value.
      return new Field_Trap_Point(this.Depth)
      {
        Constrain = this.Constrain,
        Distance = this.Distance,
        Charge = this.Charge,
      };
    }

    #endregion


    #region Properties
    /// <summary>
    /// point constrain.
    /// </summary>
    public Rhino.Geometry.Point3d Constrain { get; set; }

    #endregion

    public override Guid ElementGuid => new Guid("{0712D098-6423-4EA3-A28F-EDE9E7628A5B}");

    #region GetDistance

    /// <summary>
    /// Get Distance from any Location
    /// </summary>
    /// <param name="p"> The query Point in World Coordinate </param>
    /// <returns> Distance Vector to the target </returns>
    public override Vector3d GetDistance(Point3d p) => this.Constrain - p;
    /// <summary>
    /// A point is its own center, and GetDistance for a point is just target minus query.
    /// </summary>
    public override Point3d GetCenter => this.Constrain;
    #endregion

    public override bool Write(GH_IWriter writer)
    {
      // Three doubles hold the point; Read fills a fresh Point3d from the same keys.
      writer.SetDouble("CX", this.Constrain.X);
      writer.SetDouble("CY", this.Constrain.Y);
      writer.SetDouble("CZ", this.Constrain.Z);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      var o = Rhino.Geometry.Point3d.Origin;
      o.X = reader.GetDouble("CX");
      o.Y = reader.GetDouble("CY");
      o.Z = reader.GetDouble("CZ");
      this.Constrain = o;
      return base.Read(reader);
    }
  }
  internal class Field_Trap_Surface : FieldTrap
  {
    #region Constructor
    public Field_Trap_Surface(double depth) : base(depth) { }
    public Field_Trap_Surface() { }
    #endregion

    #region DuplicateObject

    public override IGH_FieldElement Duplicate()
    {
      // The as cast gives a null Constrain if Duplicate returns something that is not a Surface.
      return new Field_Trap_Surface(this.Depth)
      {
        Constrain = this.Constrain.Duplicate() as Rhino.Geometry.Surface,
        Distance = this.Distance,
        Charge = this.Charge,
      };
    }

    #endregion

    
    #region Properties
    /// <summary>
    /// derivation of surface.
    /// </summary>
    public Rhino.Geometry.Surface Constrain { get; set; }

    #endregion

    public override Guid ElementGuid => new Guid("{8437799F-4F15-4943-83C2-F4AAA3D6371D}");

    #region GetDistance 

    /// <summary>
    /// Get Distance from any Location
    /// </summary>
    /// <param name="p"> The query Point in World Coordinate </param>
    /// <returns> Distance Vector to the target </returns>
    public override Vector3d GetDistance(Point3d p)
    {
      // The closest point is found in parameter space and then evaluated back to 3D; the bool that
      // ClosestPoint returns is not checked, so u and v are used as they come out.
      this.Constrain.ClosestPoint(p, out var u, out var v);
      return this.Constrain.PointAt(u, v) - p;
    }
    public override Point3d GetCenter => this.Constrain.GetBoundingBox(false).Center;

    #endregion

    public override bool Write(GH_IWriter writer)
    {
      {
        var pb = GH_Convert.CommonObjectToByteArray(this.Constrain);
        if (pb != null) writer.SetByteArray("Constrain", pb);
      }
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // Base fields are read first, as in the mesh trap, and a missing "Constrain" key returns
      // false after they are set.
      base.Read(reader);
      if (!reader.ItemExists("Constrain")) return false;
      this.Constrain = GH_Convert.ByteArrayToCommonObject<Rhino.Geometry.Surface>(reader.GetByteArray("Constrain"));
      return true;
    }
  }
  /// <summary>
  /// Combines two fields, letting WiperField cancel BaseField wherever it is strong.
  /// </summary>
  internal class Field_Wiper : GH_FieldElement
  {
    public GH_Field BaseField;
    public GH_Field WiperField;
    public override IGH_FieldElement Duplicate()
    {
      // The copy gets the same BaseField and WiperField values as this element.
      return new Field_Wiper()
      {
        BaseField = this.BaseField,
        WiperField = this.WiperField,
      };
    }
    /// <summary>
    /// The wiper's tensor length is clamped to [0,1] and used as 1 minus that amount: a length of
    /// 0.25 keeps 75% of the base force, and a length of 3 clamps to 1 and gives zero force.
    /// </summary>
    public override Vector3d Force(Point3d location)
    {
      var force = this.BaseField.TensorAt(location);
      var flag = this.WiperField.TensorAt(location).Length;
      if (flag > 1) flag = 1;
      if (flag < 0) flag = 0;
      flag = 1 - flag;
      return force * flag;
    }
    public override Guid ElementGuid { get; }
    public override Rhino.Geometry.BoundingBox BoundingBox { get; }
  }
}
