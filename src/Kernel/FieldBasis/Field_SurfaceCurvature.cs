/*
 * Turns a surface's curvature into a vector field. For each sample point it finds the closest
 * surface point and reads the curvature there. It then scales a direction, the normal or a
 * principal direction, by a function of a curvature value. Distance adds a Gaussian falloff, and
 * Charge scales the result. The CurvatureType, Tensity and Distance setters rebuild the private
 * delegates that Force uses. Write and Read store the surface as bytes, plus the numbers and the
 * two enum values as integers.
 */
using System;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A;
using Rhino.Geometry;
using Rhino.Runtime;

namespace Heteroptera.Kernel.FieldBasis
{
    class Field_SurfaceCurvature : GH_FieldElement
    {
        #region Interfaces 
        public Surface BaseSurface;
        public double _distance;
        public double Charge;
        public TensityType _tensity;
        #endregion

        #region Computed Interfaces

        internal enum CurvatureTypes
        {
            Gaussian,
            Mean,
            AlphaKappa,
            BetaKappa
        }

        internal enum TensityType
        {
            Uniform,
            SignedUniform,
            Linear,
            Square,
            Exponential,
            Logarithm
        }

        private CurvatureTypes _curvatureType;

        public CurvatureTypes CurvatureType
        {
            get => _curvatureType;
            set
            {
                _curvatureType = value;
                // The Gaussian and Mean choices both use the surface normal. AlphaKappa and
                // BetaKappa use the first and second principal directions.
                GetDirection = CurvatureType switch
                {
                    CurvatureTypes.Gaussian => x => x.Normal,
                    CurvatureTypes.Mean => x => x.Normal,
                    CurvatureTypes.AlphaKappa => x => x.Direction(0),
                    CurvatureTypes.BetaKappa => x => x.Direction(1),
                    _ => x => x.Normal
                };
                // This picks the scalar curvature. Unknown values fall back to the normal and the
                // mean curvature.
                GetForce = CurvatureType switch
                {
                    CurvatureTypes.Gaussian => x => x.Gaussian,
                    CurvatureTypes.Mean => x => x.Mean,
                    CurvatureTypes.AlphaKappa => x => x.Kappa(0),
                    CurvatureTypes.BetaKappa => x => x.Kappa(1),
                    _ => x => x.Mean
                };
            }
        }

        public TensityType Tensity
        {
            get => _tensity;
            set
            {
                // Booster calls GetForce and GetDirection only when it runs, so setting
                // CurvatureType after Tensity, as the constructor does, still takes effect.
                _tensity = value;
                // Log of a zero or negative curvature gives NaN or negative infinity.
                Booster = _tensity switch
                {
                    TensityType.Linear => x => GetForce(x) * GetDirection(x),
                    TensityType.Square => x => Math.Pow(GetForce(x), 2) * GetDirection(x),
                    TensityType.SignedUniform => x => GetDirection(x),
                    TensityType.Logarithm => x => Math.Log(GetForce(x)) * GetDirection(x),
                    TensityType.Exponential => x => Math.Exp(GetForce(x)) * GetDirection(x),
                    _ /* TensityType.Uniform */ => x => (GetForce(x) < 0 ? -1 : 1) * GetDirection(x),
                };
            }
        }

        public double Distance
        {
            get => _distance;
            set
            {
                _distance = value;
                // A positive distance gives a Gaussian falloff in the distance to the surface.
                // Zero or a negative value gives a weight of 1 everywhere.
                Proximity = _distance > 0 ? d => VectorX.Gaussian(d, _distance) : d => 1;
            }
        }
        #endregion

        #region Private  functions
        private System.Func<double,double> Proximity;
        private System.Func<SurfaceCurvature, Vector3d> Booster;
        private System.Func<SurfaceCurvature, Vector3d> GetDirection;
        private System.Func<SurfaceCurvature, double> GetForce;
        #endregion


        public Field_SurfaceCurvature(Surface baseSurface, double distance,double charge,TensityType tensity,CurvatureTypes curvatureType)
        {
            BaseSurface = baseSurface;
            Distance = distance;
            Charge = charge;
            Tensity = tensity;
            CurvatureType = curvatureType;

            Limits = Box.Empty;
            IsLimited = false;

        }

        public override IGH_FieldElement Duplicate()
        {
            // The surface is shallow-duplicated, and the delegates are rebuilt by the
            // constructor's setters.
            return new Field_SurfaceCurvature((Surface)BaseSurface.DuplicateShallow(),Distance,Charge,Tensity,CurvatureType);
        }

        public override Vector3d Force(Point3d location)
        {
            // The curvature is taken at the surface point closest to the sample point, not at the
            // sample point itself.
            BaseSurface.ClosestPoint(location, out double u,out double v);
            SurfaceCurvature st = BaseSurface.CurvatureAt(u, v);
            
            Vector3d cf = Booster(st);
            // The falloff uses the distance from the sample point to that closest surface point.
            double prox = Proximity(st.Point.DistanceTo(location));
            return cf * prox * Charge;
        }

        public override bool Write(GH_IWriter writer)
        {
            byte[] nd = GH_Convert.CommonObjectToByteArray(BaseSurface);
            if (nd != null)
            {
                writer.SetByteArray("Surface", nd);
            }
            writer.SetDouble("Distance",Distance);
            writer.SetDouble("Charge",Charge);
            // For an int-backed enum, GetHashCode gives its underlying value, which Read casts
            // back.
            writer.SetInt32("Tensity",Tensity.GetHashCode());
            writer.SetInt32("iCurvature",CurvatureType.GetHashCode());
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            // Without a stored surface, BaseSurface keeps its current value.
            if (reader.ItemExists("Surface"))
            {
                BaseSurface = GH_Convert.ByteArrayToCommonObject<Surface>(reader.GetByteArray("Surface"));
            }
            Distance = reader.GetDouble("Distance");
            Charge = reader.GetDouble("Charge");
            // Assigning through the properties rebuilds Booster, GetDirection, GetForce and
            // Proximity.
            Tensity = (TensityType) reader.GetInt32("Tensity");
            CurvatureType = (CurvatureTypes) reader.GetInt32("iCurvature");
            return true;
        }

        public override Guid ElementGuid { get; } = new Guid("{B50B2858-2F5E-4DC7-BE01-38FC4EE7B0A3}");
        public override BoundingBox BoundingBox { get; }
    }
}
