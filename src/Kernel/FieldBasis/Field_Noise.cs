/*
 * Gives a vector field from seeded simplex noise scaled by Charge, in one of two modes. In the
 * infinite mode the noise is used as it is everywhere. In the attractor mode it is also weighted
 * by a Gaussian of the distance to Location. The constructor called picks the mode and sets the
 * Evaluate delegate that Force calls. Read picks the mode again from the stored Distance and the
 * presence of coordinates. Because the noise generator is not serialized, Read rebuilds it from
 * Seed and Scale.
 */
using System;
using Heteroptera.Components.Uncertainty.A;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Heteroptera.Components.Vectors.A;
using Rhino.Geometry;

namespace Heteroptera.Kernel.FieldBasis
{
    internal class Field_Noise : GH_FieldElement
    {
        #region Constructors
        /// <summary>
        /// This constructor sets the attractor mode, centred on source with Gaussian width dist.
        /// </summary>
        public Field_Noise(int seed,double scale, double dist,Point3d source,double charge)
        {
            Distance = dist;
            Location = source;
            IsLimited = false;
            Limits = Box.Empty;
            Charge = charge;
            Scale = scale;
            Seed = seed;
            Noise = new SimplexNoiseVector(seed, scale);
            Evaluate = AttractorEval;
        }

        /// <summary>
        /// This constructor sets the infinite mode. Distance 0 and an unset Location mark it for
        /// Duplicate and Write.
        /// </summary>
        public Field_Noise(int seed, double scale, double charge)
        {
            Distance = 0;
            Location = Point3d.Unset;
            IsLimited = false;
            Limits = Box.Empty;
            Scale = scale;
            Charge = charge;
            Seed = seed;
            Noise = new SimplexNoiseVector(seed, scale);
            Evaluate = InfinitEval;
        }
        #endregion 

        #region Guid
        public override IGH_FieldElement Duplicate()
        {
            // The mode is chosen by Distance: any nonzero value, negative ones included, rebuilds
            // the attractor form.
            return Distance != 0 ? 
                new Field_Noise(Seed,Scale,Distance,Location,Charge) : 
                new Field_Noise(Seed,Scale,Charge);
        }
        #endregion

        #region Variables

        public Point3d Location { get; set; }
        public int Seed { get; private set; }
        public double Charge { get; set; }
        public double Distance { get; set; }
        public double Scale { get; set; }

        private SimplexNoiseVector Noise;

        /// <summary>
        /// Force calls this delegate. It is InfinitEval or AttractorEval depending on the mode.
        /// </summary>
        public Func<Point3d, Vector3d> Evaluate;
        #endregion


        #region Properties
        public override Guid ElementGuid => new Guid("{8A25EA79-D615-4C9B-BAE3-5815A03981BB}");
        #endregion

        #region Methods

        #region Virtuals
        public override BoundingBox BoundingBox => new BoundingBox(Location, Location);

        public override bool IsCoincident(Point3d point, double tolerance) => Location.DistanceTo(point) <= tolerance;

        public override Vector3d Force(Point3d location) => Evaluate(location);
        #endregion

        #region Lambdas
        private Vector3d InfinitEval(Point3d p) => Noise.Evaluate(p) * Charge;

        /// <summary>
        /// The noise vector is weighted by the Gaussian of the distance from the sample to
        /// Location.
        /// </summary>
        private Vector3d AttractorEval(Point3d p) => InfinitEval(p) * VectorX.Gaussian(p.DistanceTo(Location), Distance);
        #endregion
        #endregion

        #region IO
        public override bool Write(GH_IWriter writer)
        {
            writer.SetDouble("Distance", Distance);
            writer.SetDouble("Charge", Charge);
            writer.SetInt32("Seed", Seed);
            writer.SetDouble("Scale", Scale);
            // Coordinates are written only for a positive Distance, matching the condition Read
            // checks.
            if (Distance > 0)
            {
                writer.SetDouble("X", Location.X);
                writer.SetDouble("Y", Location.Y);
                writer.SetDouble("Z", Location.Z);
            }
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            Charge = reader.GetDouble("Charge");
            Scale = reader.GetDouble("Scale");
            Seed = reader.GetInt32("Seed");
            // The generator must be rebuilt after Seed and Scale are read, since it is not stored
            // itself.
            Noise = new SimplexNoiseVector(Seed, Scale);
            Distance = reader.GetDouble("Distance");
            // The attractor mode is restored only when Distance is positive and coordinates exist.
            // Otherwise the element falls back to the infinite mode and clears Distance and
            // Location.
            if (Distance>0 &&  reader.ItemExists("X"))
            {
                Location = new Point3d(
                    reader.GetDouble("X"),
                    reader.GetDouble("Y"),
                    reader.GetDouble("Z"));

                Evaluate = AttractorEval;
            }
            else
            {
                Distance = 0;
                Location = Point3d.Unset;
                Evaluate = InfinitEval;
            }

            return base.Read(reader);
        }

        #endregion
    }
}
