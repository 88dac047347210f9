/*
 * Defines a graph-mapper curve over [0,1] with one horizontal grip, whose X value e picks the
 * shape. UpdateEquation reads e back from the grip and chooses one of three functions for ValueAt.
 * These are a constant 0.5, a rescaled logistic curve for e above 0.5, or a rescaled logit curve
 * otherwise. Both curves pass through (0,0), (0.5,0.5) and (1,1).
 */
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel.Parameters;
using System;
using System.Linq;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    public class SigmoidolGraph : GH_AbstractGraph
    {
        public double e;

        private Func<double, double> Fn;

        public SigmoidolGraph() : base("Sigmoid-Logits", "Sigmoid/Logistic curve evaluator") {
            e = 0.15;
        }

        public override Guid GraphTypeID => new Guid("d261fdb4-a2a5-4861-a206-f7ac8f9109cb");

        public override System.Drawing.Image Icon_16x16 => Properties.Resources.Gsigmoid;

        public override bool IsValid => true;

        /// <summary>
        /// Example: e 0.75 gives 0.5^0.15, about 0.90, and e 0.5 gives 0.9^10, about 0.35. So for e
        /// up to 0.5, E stays below 0.5.
        /// </summary>
        protected double E => Math.Min(e > 0.5 ? Math.Pow((1 - e) * 2, (0.15)) : Math.Pow(e * 1.8, 10), 1 - 0.000001); // Min keeps the base below 1.

        // The main methodname is ValueAt() which evaluates either x or y for the curve.

        public override double ValueAt(double t) { return Fn(t); }

        private double SigmoidMapping(double t) { return unpackMap_Sigmoid(1 / (1 + Math.Pow(E, packMap_Sigmoid(t)))); }

        /// <summary>
        /// Packing t into [E, 1-E] keeps the logit finite, and dividing by logit(1-E) and halving
        /// sends t 0 to 0 and t 1 to 1.
        /// </summary>
        private double LogitsMapping(double t) { return logits(packMap_Logits(t, E)) / logits(1 - E) / 2 + 0.5; }

        private double packMap_Sigmoid(double t) { return t * 200 - 100; }

        /// <summary>
        /// Dividing by the curve's values at the packed ends -100 and 100 makes t 0 give exactly 0
        /// and t 1 give exactly 1. Those two values sum to 1, so t 0.5 stays at 0.5.
        /// </summary>
        protected double unpackMap_Sigmoid(double t) { var e = E;
            var l = 1 / (1 + Math.Pow(e, -100));
            var u = 1 / (1 + Math.Pow(e, 100));
            return (t - l) / (u - l); }

        // Logits

        private double packMap_Logits(double t, double s) { return t * (1-2*s) + s; }

        private double logits(double t) { return Math.Log(t/(1-t)); }

        private double sigmoid(double t) { return Math.Log(t / (1 - t)); }

        protected override void CreateGrips()
        {
            AddGrip(new GH_GraphGrip(e, 1 - 0.5, GH_GripConstraint.horizontal));
        }

        protected override GH_AbstractGraph CreateDerivedDuplicate()
        {
            return new SigmoidolGraph() { e = e };
        }

        protected override void UpdateEquation()
        {
            e = Grips[0].X;
            // e 0 is special-cased because E would be 0, which makes the logit scale infinite.
            Fn = e == 0 ? (i) => { return 0.5; } : e > 0.5 ? SigmoidMapping : LogitsMapping;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDouble("e", e);
            return true;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            e = reader.GetDouble("e");
            return true;
        }
    }
}
