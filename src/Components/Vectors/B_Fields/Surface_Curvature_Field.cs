/*
 * Component that builds a field from a surface's curvature, with the curvature kind and the
 * tensity method chosen by integer inputs that carry named values. RegisterInputParams fills the
 * tensity choices from the Field_SurfaceCurvature.TensityType enum and keeps them in tensoties,
 * and SolveInstance uses that list's count to wrap the tensity index, so registration must run
 * before any solve. The chosen types appear as the component message, and a valid surface is
 * passed with distance and charge to one Field_SurfaceCurvature in a single-element GH_Field.
 */
using Heteroptera.Kernel.FieldBasis;
using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Vectors.B_Fields
{
    public class Surface_Curvature_Field : Heteroptera_Component
    {
        public Surface_Curvature_Field() : base("SCF", "Create a field influenced by a surface's curvature'") { }

        /// <summary>
        /// Pairs an enum value's integer with its name, so each can be added as a named value on
        /// the tensity input.
        /// </summary>
        private class IndexedName
        {
            internal int index;
            internal string name;
        }
        protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter 
                ("Surface", "S", Properties.Resources.dsf_Surface, GH_ParamAccess.item);

            pManager.AddNumberParameter 
                ("Distance", "D", Properties.Resources.dsf_Distance, GH_ParamAccess.item, 0);
            // The returned indices locate the two integer inputs so named values can be attached
            // to them below.
            int i1 = 
                pManager.AddIntegerParameter ("Curvature", "C", "Curvature Type", GH_ParamAccess.item, 0);

            int i2 = pManager.AddIntegerParameter 
                ("Tensity", "T", "Tensity calculating method", GH_ParamAccess.item, 2);

            pManager.AddNumberParameter 
                ("Charge", "C", Properties.Resources.ds_Charge, GH_ParamAccess.item, 1);

            pManager.HideParameter (0);
            // Named values 0 to 3 label the curvature choices; SolveInstance wraps its input with
            // % 4 to match that range.
            Param_Integer item = pManager [i1] as Param_Integer;
            item.AddNamedValue ("Gaussian Curvature", 0);
            item.AddNamedValue ("Mean Curvature", 1);
            item.AddNamedValue ("Kappa min Curvature", 2);
            item.AddNamedValue ("Kappa max Curvature", 3);
            item = pManager [i2] as Param_Integer;
            // Each TensityType member becomes an IndexedName holding its integer value and its
            // ToString name.
            tensoties = Enum.GetValues (typeof (Field_SurfaceCurvature.TensityType))
                                .Cast<object>()
                                .Select (o => new IndexedName() { index = (int)o, name = o.ToString() }).ToList();
            tensoties.ForEach (i => item.AddNamedValue (i.name, i.index));
        }

        /// <summary>
        /// Filled during input registration; its Count is the modulus applied to the tensity input.
        /// </summary>
        List<IndexedName> tensoties;
        protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddFieldParameter ("Field", "F", Properties.Resources.dsf_fieldResult, GH_ParamAccess.item);
        }
        
        protected override void SolveInstance (IGH_DataAccess DA)
        {
            Surface surface = null;
            int tensityType = 2;
            double distance = 1, charge = 1;
            int curvatureType = 0;
            DA.GetData("Charge", ref charge);
            DA.GetData("Surface", ref surface);
            DA.GetData("Distance", ref distance);
            DA.GetData ("Curvature", ref curvatureType);
            DA.GetData ("Tensity", ref tensityType);

            // Wraps the curvature index into 0..3 for non-negative inputs; for example 5 becomes
            // 1, Mean curvature.
            curvatureType %= 4;
            // With N enum values the result lies in 0..N-1; for N = 6, an input of 7 becomes 1.
            tensityType %= tensoties.Count;


            // The wrapped index is cast straight to the enum value.
            Field_SurfaceCurvature.TensityType tensity = (Field_SurfaceCurvature.TensityType) tensityType;
            // The message shows the tensity name and then a curvature label: 1 gives Mean, 2 gives
            // C1, 3 gives C2, and 0 or any other value gives Gaussian.
            Message = $"{tensity.ToString()} {(curvatureType == 1 ? "Mean" : curvatureType == 2 ? "C1" : curvatureType == 3 ? "C2" : "Gaussian")}";

            // The message is set before this check, so it updates even when an invalid surface
            // ends the solve.
            if (!surface.IsValid)
                return;
            // The wrapped curvature index is cast to CurvatureTypes in the same way as the
            // tensity.
            var newField = new Field_SurfaceCurvature(surface, distance, charge, tensity, (Field_SurfaceCurvature.CurvatureTypes)curvatureType);
            GH_Field field = new GH_Field();
            field.Elements.Add(newField);
            DA.SetData(0, field);
        }

        protected override Bitmap Icon => Properties.Resources.f_surface_curvature;
        public override Guid ComponentGuid => new Guid ("cd076db2-2faf-4d17-b216-b4a4edd61950");
    }
}
