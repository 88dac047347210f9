/*
 * Builds fields that reshape a base field against a datum: another field, a meta-vector, or a
 * mesh, plane or surface. Each subclass's constructor chooses the CherryForce delegate from
 * IsAbsolute, and Force just calls it. The manifold variants return the difference between the
 * projections of p + w and of p onto the datum, where w is the base-field vector. Duplicate builds
 * a fresh instance with the same IsAbsolute and uses Cloner to share Datum and BaseField.
 */
using System;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using static Heteroptera.Components.Vectors.A_Vectors.MetaVector;
using Rhino.Geometry;

namespace Heteroptera.Kernel.FieldBasis
{
    public abstract class Field_Project<T> : GH_FieldElement
    {
        public T Datum;
        public GH_Field BaseField;

        /// <summary>
        /// Force calls this delegate. Subclass constructors must set it, since the base leaves it
        /// unassigned.
        /// </summary>
        protected Func<Point3d, Vector3d> CherryForce;

        public bool IsAbsolute;

        public Field_Project()
        {
            IsLimited = false;
        }

        public override Vector3d Force(Point3d location)
        {
            return CherryForce(location);
        }

        public override BoundingBox BoundingBox { get; } = BoundingBox.Empty;

        /// <summary>
        /// Copies only Datum and BaseField. IsAbsolute and CherryForce come from the constructor of
        /// m.
        /// </summary>
        public Field_Project<T> Cloner(Field_Project<T> m)
        {
            m.Datum = Datum;
            m.BaseField = BaseField;
            return m;
        }
    }

    public class Field_Project_Field : Field_Project<GH_Field>
    {
        public Field_Project_Field(bool isAbsolute) : base()
        {
            IsAbsolute = isAbsolute;
            // IsAbsolute picks which of the two Vex results is returned.
            CherryForce = isAbsolute ? 
                i => XForce(i).CherryVec : 
                i => XForce(i).PsychoVec ;
        }

        protected Vex XForce(Point3d p)
        {
            // Vex is built from the datum field's vector and the base field's vector at the same
            // point.
            Vector3d w = BaseField.TensorAt(p);
            return new Vex(Datum.TensorAt(p), 0, w);
        }
        
        public override IGH_FieldElement Duplicate()
        {
            return Cloner(new Field_Project_Field(IsAbsolute));
        }

        public override Guid ElementGuid { get; } = new Guid("{950F1DD4-4828-4C27-8880-8FEC2D7BC755}");
    }

    public abstract class Field_Project_Manifold<T> : Field_Project<T>
    {
        protected Field_Project_Manifold(bool absolute) : base()
        {
            IsAbsolute = absolute;
            // The absolute mode samples the base field at the projected point, while the slight
            // mode samples it at p itself.
            CherryForce = absolute ? 
                new Func<Point3d, Vector3d>(ABSForce) :
                new Func<Point3d, Vector3d>(SlightForce);
        }

        #region Project Methods

        protected abstract Point3d Project(Point3d x);
        protected Vector3d SlightForce(Point3d p)
        {
            Vector3d w = BaseField.TensorAt(p);
            // Worked example, plane z=0: p=(0,0,5), w=(1,0,1) gives Project(p+w)=(1,0,0) and
            // Project(p)=(0,0,0). The force is (1,0,0).
            return Project(p + w) - Project(p);
        }
        protected Vector3d ABSForce(Point3d p)
        {
            Vector3d w = BaseField.TensorAt(Project(p));
            return Project(p + w) - Project(p);
        }
        #endregion
    }

    public class Field_Project_Mesh : Field_Project_Manifold<Mesh>
    {
        public Field_Project_Mesh(bool isAbsolute) : base(isAbsolute) { }
        public override IGH_FieldElement Duplicate()
        {
            return Cloner(new Field_Project_Mesh(IsAbsolute));
        }

        public override Guid ElementGuid { get; } = new Guid("{FA5BDED9-2DF3-4012-AC5E-41CC61B93DDD}");

        protected override Point3d Project(Point3d x)
        {
            Point3d p = Datum.ClosestPoint(x);
            return p;
        }
    }
    public class Field_Project_MetaVector : Field_Project<MetaVector>
    {
        public Field_Project_MetaVector(bool isAbsolute) : base()
        {
            IsAbsolute = isAbsolute;
            // As in Field_Project_Field, IsAbsolute picks which Vex result is used.
            CherryForce = isAbsolute ?
                i => XForce(i).CherryVec :
                i => XForce(i).PsychoVec ;
        }

        protected Vex XForce(Point3d p)
        {
            Vector3d w = BaseField.TensorAt(p);
            // The meta-vector returns its Vex closest to the base-field vector w.
            return Datum.ClosestTo(w);
        }
        
        public override IGH_FieldElement Duplicate()
        {
            return Cloner(new Field_Project_MetaVector(IsAbsolute));
        }

        public override Guid ElementGuid { get; } = new Guid("{3907D109-C304-4BF2-B57E-EB13085C6D88}");
    }
    public class Field_Project_Plane : Field_Project_Manifold<Plane>
    {
        public Field_Project_Plane(bool isAbsolute) : base(isAbsolute) { }

        public override IGH_FieldElement Duplicate()
        {
            return Cloner(new Field_Project_Plane(IsAbsolute));
        }

        public override Guid ElementGuid { get; } = new Guid("{0172E969-ED96-4493-BC9C-46C060156CFF}");

        protected override Point3d Project(Point3d x)
        {
            Point3d p = Datum.ClosestPoint(x);
            return p;
        }
    }
    public class Field_Project_Surface : Field_Project_Manifold<Surface>
    {
        public Field_Project_Surface(bool isAbsolute) : base(isAbsolute){}
        public override IGH_FieldElement Duplicate()
        {
            return Cloner(new Field_Project_Surface(IsAbsolute));
        }

        public override Guid ElementGuid { get; } = new Guid("{7FD65F47-E89E-4CC5-A7BF-878C9A63551A}");

        protected override Point3d Project(Point3d x)
        {
            // The closest point is found as surface parameters and then evaluated back into a
            // point.
            Datum.ClosestPoint(x, out double u, out double v);
            return Datum.PointAt(u, v);
        }
    }
}
