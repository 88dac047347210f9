/*
 * Component that creates a simplex-noise field from a seed supplied by the Random_Component base,
 * a scale and a charge. When a positive distance and a valid point are both given, the field is
 * built in its bounded form with that point and distance; otherwise the unbounded constructor is
 * used. A scale below 0.01 produces no output.
 */
using Heteroptera.Kernel.FieldBasis;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;
using Heteroptera.Components.Uncertainty;

namespace Heteroptera.Components.Vectors.B_Fields
{
    public class Noise_Field : Random_Component
    {
        public Noise_Field() : base("Noise-F", "Generate a Simplex-Noise Field")
        { }

        protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter
                ("Point", "P", "(Optional) Location of point charge. If omitted, the field would affect infinitely.", GH_ParamAccess.item);

            pManager.AddNumberParameter
                ("Distance", "D", "Maximum effective distance. If omitted, the field would affect infinitely. ", GH_ParamAccess.item);

            pManager.AddNumberParameter
                ("Scale", "S", "Charging Value ", GH_ParamAccess.item);

            pManager.AddNumberParameter
                ("Charge", "C", "Charging Value ", GH_ParamAccess.item, 1);

            pManager.HideParameter(0);
            // Point, distance and scale are optional, so the component can solve with only the
            // charge, which defaults to 1.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_FieldParam ("Field", "F", "Field due to point charge", GH_ParamAccess.item);
        }
        

        protected override void SolveInstance (IGH_DataAccess DA)
        {
            Point3d point = Point3d.Unset;
            // These starting values stand when the optional inputs are empty: distance 0 selects
            // the unbounded field and scale 1 clears the lower limit.
            double distance = 0, charge = 1, scale = 1;

            DA.GetData ("Charge", ref charge);
            DA.GetData ("Distance", ref distance);
            DA.GetData ("Scale", ref scale);

            // Scales under 0.01 end the solve; for example 0.005 returns with no field set.
            if (scale < 0.01) return;
            
            GH_Field field = new GH_Field();
            // The && chain reads the point only when distance is positive, so with distance 0 the
            // point is never read and the unbounded field is chosen; with distance 5 and a valid
            // point the bounded one is built.
            Field_Noise noiseField =
                distance > 0 && DA.GetData ("Point", ref point) && point.IsValid
                    ? new Field_Noise (Seed, scale, distance, point, charge)
                    : new Field_Noise (Seed, scale, charge);

            field.Elements.Add (noiseField);

            DA.SetData(0, field);
        }

        protected override Bitmap Icon => Properties.Resources.f_Noise;
        public override Guid ComponentGuid => new Guid("{8CF6D5B7-8579-48A9-9BC6-28BD950BB9E1}");
    }
}
