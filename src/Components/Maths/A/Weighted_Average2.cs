/*
 * Computes a weighted average of a list of same-typed Grasshopper values by converting them to one
 * plain type and handing them to a WAverage built from the weights. After checking that the
 * weights match the values in count and do not sum to zero, SolveInstance picks a conversion by
 * the first item's TypeName. It then calls WAverage.Call on the converted sequence and outputs the
 * result, with the type name as the message. An unknown type name, or any exception raised while
 * converting or averaging, ends in the same error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Maths.A
{
    public class Weighted_Average2 : Heteroptera_Component
    {
        public Weighted_Average2()
            : base("Wav+", "Solve the arithmetic weighted average for a set of items\nThe items could be:\n{Number, Complex, Color, Vector, Point, Line, Domain 1D&2D, Plane, Box, TwistedBox, Rectangle, Circle, Arc, Transform, Curve, Surface and Mesh}")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Input", "I", "Input values for averaging", GH_ParamAccess.list);
            pManager.AddNumberParameter("Weights", "W", "Collection of weights for each value", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Arithmetic mean", "AM", "Arithmetic mean (average) of all input values", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Declared dynamic so one variable can hold whichever result type the selected Call
            // overload returns.
            dynamic output = null;
            var values = new List<Grasshopper.Kernel.Types.IGH_Goo>();
            DA.GetDataList(0, values);
            var weights = new List<double>();
            // Without weights the component stops without a message.
            if (!DA.GetDataList(1, weights)) return;
            // This check and the zero-sum check below also guard values[0]: with no values, either
            // the weight count differs or the empty weight list sums to zero.
            if (weights.Count != values.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal amounts of weights and values");
                return;
            }

            // The comparison is exact, so weights such as {1, -1} are rejected.
            if (weights.Sum() == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The added weights of all values equals zero, this is not valid");
                return;
            }

            var arithm = new WAverage(weights);
            try
            {
                // TypeName strings must match the goo types' names exactly, including spellings
                // such as Colour and Domain².
                switch (values[0].TypeName)
                {
                    case "Boolean":
                        // Booleans, integers and numbers all go through QC_Num and are averaged as
                        // doubles; Cast throws if any item does not implement IGH_QuickCast, and
                        // the catch below turns that into the error message.
                        output = arithm.Call(values.Cast<Grasshopper.Kernel.Types.IGH_QuickCast>().Select(k => k.QC_Num()));
                        break;
                    case "Integer":
                        output = arithm.Call(values.Cast<Grasshopper.Kernel.Types.IGH_QuickCast>().Select(k => k.QC_Num()));
                        break;
                    case "Number":
                        output = arithm.Call(values.Cast<Grasshopper.Kernel.Types.IGH_QuickCast>().Select(k => k.QC_Num()));
                        break;
                    case "Colour":
                        output = arithm.Call(values.Cast<Grasshopper.Kernel.Types.IGH_QuickCast>().Select(i => i.QC_Col()));
                        break;
                    case "Point":
                        output = arithm.Call(values.Cast<Grasshopper.Kernel.Types.IGH_QuickCast>().Select(i => i.QC_Pt()));
                        break;
                    case "Vector":
                        output = arithm.Call(values.Cast<Grasshopper.Kernel.Types.IGH_QuickCast>().Select(i => i.QC_Vec()));
                        break;
                    case "Complex":
                        output = arithm.Call(values.Cast<Grasshopper.Kernel.Types.IGH_QuickCast>().Select(i => i.QC_Complex()));
                        break;
                    case "Domain":
                        output = arithm.Call(values.Cast<Grasshopper.Kernel.Types.IGH_QuickCast>().Select(i => i.QC_Interval()));
                        break;
                    case "Line":
                        // From here on OfType is used, which drops items of any other type instead
                        // of throwing, so the sequence can be shorter than the weight list.
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Line>().Select(k => k.Value));
                        break;
                    case "Rectangle":
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Rectangle>().Select(i => i.Value));
                        break;
                    case "Domain²":
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Interval2D>().Select(i => i.Value));
                        break;
                    case "Arc":
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Arc>().Select(i => i.Value));
                        break;
                    case "Circle":
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Circle>().Select(i => i.Value));
                        break;
                    case "Plane":
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Plane>().Select(i => i.Value));
                        break;
                    case "Box":
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Box>().Select(i => i.Value));
                        break;
                    case "Twisted Box":
                        // The averaged value is wrapped back into GH_TwistedBox goo before output.
                        output = new SquishyXMorphs.GH_TwistedBox(arithm.Call(values.OfType<SquishyXMorphs.GH_TwistedBox>().Select(i => i.Value)));
                        break;
                    case "Transform":
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Transform>().Select(i => i.Value));
                        break;
                    case "Curve":
                        // Curves are converted to NURBS before averaging.
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Curve>().Select(i => i.Value.ToNurbsCurve()));
                        break;
                    case "Mesh":
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Mesh>().Select(i => i.Value));
                        break;
                    case "Surface":
                        // Only the first surface of each value's Brep is used, converted to a
                        // NURBS surface.
                        output = arithm.Call(values.OfType<Grasshopper.Kernel.Types.GH_Surface>().Select(i => i.Value.Surfaces[0].ToNurbsSurface()));
                        break;
                }

                // Reached when no case matched the first item's TypeName.
                if (output == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Averaging requires lists of identical data types");
                    return;
                }
            }
            catch (Exception)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Averaging requires lists of identical data types");
                return;
            }
            // The message shows which type branch produced the output.
            Message = values[0].TypeName;
            DA.SetData(0, output);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.m_AverageWeighrwd;
        
        public override Guid ComponentGuid { get; } = new Guid("ec3e5cfc-9a0a-4a31-8027-96f28dd764fb");
    }
}
