/*
 * Smooths and de-glitches several number streams across repeated solves. It keeps one sliding
 * window and one outlier counter per list index in fields that persist between runs. Each solve
 * first matches this per-stream state to the incoming list length. Each value is then compared
 * with its window mean: values within tolerance pass through, while outliers are replaced by an
 * earlier window value until enough consecutive outliers occur, after which the window is refilled
 * at the new level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Streaming.C
{
    public class Glitch_Reduction : Heteroptera_Component
    {
        private int _c = 10;
        /// <summary>
        /// Counts consecutive out-of-tolerance values per stream, index-aligned with _set; any
        /// in-tolerance value resets it to zero.
        /// </summary>
        private readonly List<int> _err = new List<int>();
        /// <summary>
        /// Per-stream window of recently accepted values, oldest at the front.
        /// </summary>
        private readonly List<Queue<double>> _set = new List<Queue<double>>();

        public Glitch_Reduction()
            : base("GlitchReduction", "De-Glitching/Smoothing streaming numbers (replacing the irrelevant numbers with the earlier relevant ones)"){}

        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.Deglitch;

        public override Guid ComponentGuid => new Guid("{daa2cc5a-cb66-4b0a-aadb-fc2d37da433e}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Number", "N", "Streaming numbers", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Range", "R", "The range to be observed", GH_ParamAccess.item, 10);
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item, 1.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Smooth", "S", "Smooth streaming numbers", GH_ParamAccess.list);
            pManager.Register_DoubleParam("De-glitched", "D", "De-glitched streaming numbers", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var result = new List<double>();
            double tol = 10;
            var cur_s = new List<double>();
            da.GetDataList(0, cur_s);
            da.GetData(1, ref _c);
            // Clamping keeps at least one value in each window, so the mean below never divides by
            // zero.
            _c = Math.Max(_c, 1);
            da.GetData(2, ref tol);

            var d = _set.Count - cur_s.Count;

            // With fewer streams than stored, state for the first d streams is dropped and the
            // solve ends with no output; the next solve then proceeds normally.
            if (d > 0)
            {
                _set.RemoveRange(0, d);
                _err.RemoveRange(0, d);
                return;
            }

            if (cur_s.Count <= 0) return;
            var aa = _set.Count;
            while (_set.Count < cur_s.Count)
            {
                // A new stream's window is seeded with its current value and padded to full size
                // in the loop below.
                _set.Add(new Queue<double>(new[] { cur_s[aa++] }));
                _err.Add(0);
            }

            for (var i = 0; i < cur_s.Count; i++)
            {
                var cur = cur_s[i];
                // After a Range change, the oldest values are trimmed or the current value is
                // repeated, so the window holds exactly _c entries before averaging.
                if (_set[i].Count != _c)
                {
                    while (_set[i].Count > _c)
                        _set[i].Dequeue();
                    while (_set[i].Count < _c)
                        _set[i].Enqueue(cur);
                }

                // The mean excludes the current value, so Smooth lags the input by one solve.
                var avg = _set[i].Sum() / _c;
                if (Math.Abs(cur - avg) > tol)
                {
                    // Example with Range 3: four consecutive outliers raise the count to 4, and
                    // the fifth finds 4 > 3, refills the window with that value and accepts it.
                    if (_err[i] > _c)
                    {
                        _set[i].Clear();
                        while (_set[i].Count < _c)
                            _set[i].Enqueue(cur);
                    }
                    else
                    {
                        _err[i]++;
                        // Otherwise the outlier is replaced by the second-newest window value,
                        // or by the only one when Range is 1.
                        cur = _set[i].ElementAt(Math.Max(_c - 2, 0));
                    }
                }
                else
                    _err[i] = 0;

                // Drops the oldest entry and pushes the accepted value, keeping the window at _c.
                _set[i].Dequeue();
                _set[i].Enqueue(cur);
                cur_s[i] = cur;
                result.Add(avg);
            }

            da.SetDataList(0, result);
            da.SetDataList(1, cur_s);
        }
    }
}
