/*
 * Produces a list of normally distributed numbers with a chosen mean and standard deviation.
 * NextGaussian uses the Marsaglia polar method, which yields deviates in pairs and caches the
 * second one for the next call. SolveInstance builds a freshly seeded generator and clears that
 * cache on every solve, so a given seed gives a repeatable list.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using System;
using System.Collections.Generic;
using System.Drawing;
using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Gaussian_Random : Heteroptera_Component
    {
        /// <summary>
        /// Holds the spare standard deviate from the last pair. It is stored unscaled and then
        /// scaled by whatever mu and sigma the next call passes.
        /// </summary>
        bool _hasDeviate;
        double _storedDeviate;
        Random _rnd = new Random();

        public Gaussian_Random()
            : base("GaussianRandom", "Generates Gaussian random numbers") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Number", "N", "The number of random numbers", GH_ParamAccess.item, 10);
            pManager.AddNumberParameter("Mu Factor", "M", "The mean (center) of distribution", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Sigma", "S", "The standard deviation (effective radius) of distribution", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Seed", "S", "Optional Seed", GH_ParamAccess.item);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) => pManager.AddNumberParameter("Random", "R", "Random Number", GH_ParamAccess.list);

        /// <summary>
        /// Returns a normally distributed random double.
        /// </summary>
        /// <param name="mu">The mean (center) of distribution.</param>
        /// <param name="sigma">The standard deviation (effective radius) of distribution.</param>
        public double NextGaussian(double mu = 0, double sigma = 1)
        {
            if (sigma <= 0)
                throw new ArgumentOutOfRangeException("sigma", "Sigma must be greater than zero.");

            if (_hasDeviate)
            {
                _hasDeviate = false;
                return (_storedDeviate * sigma) + mu;
            }

            double v1, v2, rSquared;
            // Rejection sampling draws points in the square [-1, 1]² until one lies strictly
            // inside the unit circle. Zero is rejected too, because Log(0) is undefined and the
            // factor below divides by rSquared.
            do
            {
                v1 = (2.0 * _rnd.NextDouble()) - 1.0;
                v2 = (2.0 * _rnd.NextDouble()) - 1.0;
                rSquared = (v1 * v1) + (v2 * v2);
            }
            while (rSquared >= 1.0 || rSquared == 0.0);
            // Worked example: v1 = 0.3 and v2 = 0.4 give rSquared 0.25 and fac = sqrt(2 × 1.386 /
            // 0.25) ≈ 3.33. This call returns 1.0 × sigma + mu, and 1.33 is kept for the next
            // call.
            double fac = Math.Sqrt(-2.0 * Math.Log(rSquared) / rSquared);
            _storedDeviate = v2 * fac;
            _hasDeviate = true;
            return (v1 * fac * sigma) + mu;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            System.Drawing.PointF pt = Attributes.Pivot;
            int nn = 0;
            int seeeed = -1;
            DA.GetData(3, ref seeeed);
            // A missing Seed leaves -1, so an entered seed of -1 is treated the same as none. The
            // fallback mixes the canvas pivot with a random offset, so each recompute differs.
            if (seeeed == -1)
                seeeed = (int)((pt.X * 1000) + pt.Y) + _rnd.Next(656460000);
            DA.GetData(0, ref nn);
            double xx = 0; double yy = 0;
            DA.GetData(1, ref xx); DA.GetData(2, ref yy);
            _rnd = new Random(seeeed);
            // Clearing the cache keeps a spare deviate from an earlier solve out of this list;
            // seeded repeatability depends on this.
            _hasDeviate = false;
            List<double> rndd = new List<double>();
            // A negative count is used as its absolute value with an unseeded generator. That list
            // therefore changes on every solve, even when a seed is given.
            if (nn < 0)
            {
                nn = -nn;
                _rnd = new Random();
            }
            for (int i = 0; i < nn; i++)
            {
                // A sigma of zero or less makes NextGaussian throw ArgumentOutOfRangeException
                // whenever at least one number is requested.
                rndd.Add(NextGaussian(xx, yy));
            }

            DA.SetDataList(0, rndd);
        }

        protected override Bitmap Icon => Resources.c_H_RandomGauss;

        public override System.Guid ComponentGuid => new Guid("5c51d021-2046-4c53-b4d4-c11d87b4ebc3");
    }
}
