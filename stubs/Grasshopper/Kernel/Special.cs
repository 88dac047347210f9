// Stand-in for Grasshopper's special objects that components place and wire on the canvas: the
// value list, the gradient, and the gene pool of the evolutionary solver that ships with the host.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression) { Name = name; Expression = expression; }
        public string Name { get; set; }
        public string Expression { get; set; }
        public bool Selected { get; set; }

        /// <summary>The expression's value: a quoted text, an integer, a number or a boolean.</summary>
        public IGH_Goo Value
        {
            get
            {
                var e = Expression.Trim();
                if (e.Length > 1 && e.StartsWith("\"") && e.EndsWith("\"")) return new GH_String(e.Substring(1, e.Length - 2));
                if (int.TryParse(e, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return new GH_Integer(i);
                if (double.TryParse(e, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return new GH_Number(d);
                if (bool.TryParse(e, out var b)) return new GH_Boolean(b);
                return new GH_String(e);
            }
        }
    }

    /// <summary>A list of named values; it outputs the selected one (the first when none is).</summary>
    public class GH_ValueList : GH_Param<IGH_Goo>
    {
        public GH_ValueList() : base(new GH_ParamDescription("Value List", "List", "Provides a list of preset values to choose from")) { }
        public override Guid ComponentGuid => new Guid("00027467-0d24-4fa7-b178-8dc0ac5f42ec");

        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();
        public List<GH_ValueListItem> SelectedItems =>
            ListItems.Where(i => i.Selected).DefaultIfEmpty(ListItems.FirstOrDefault()).Where(i => i != null).ToList();

        protected override void CollectVolatileData_Custom()
        {
            EnsureVolatilePath(new GH_Path(0));
            foreach (var item in SelectedItems) AppendVolatile(new GH_Path(0), item.Value);
        }
    }

    /// <summary>Maps parameters between two limits onto colours of a gradient.</summary>
    public class GH_GradientControl : GH_Component
    {
        public GH_GradientControl() : base("Gradient", "Gradient", "Represents a multiple colour gradient", "Params", "Input") { }
        public override Guid ComponentGuid => new Guid("6da9f120-3ad0-4b9e-9fe6-c9b5b4b9bdea");

        public GH_Gradient Gradient { get; set; } = new GH_Gradient(new List<double> { 0, 1 }, new List<Color> { Color.White, Color.Black });

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Lower limit", "L0", "Lower limit of the gradient range", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Upper limit", "L1", "Upper limit of the gradient range", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Parameter", "t", "Parameter along the gradient", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) =>
            pManager.AddColourParameter("Colour", "C", "Gradient colour", GH_ParamAccess.item);

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double l0 = 0, l1 = 1, t = 0;
            DA.GetData(0, ref l0);
            DA.GetData(1, ref l1);
            if (!DA.GetData(2, ref t)) return;
            DA.SetData(0, Gradient.ColourAt(l1 == l0 ? 0 : (t - l0) / (l1 - l0)));
        }
    }
}

namespace Grasshopper.GUI.Gradient
{
    public class GH_Gradient
    {
        private readonly List<KeyValuePair<double, Color>> _grips;

        public GH_Gradient(IEnumerable<double> parameters, IEnumerable<Color> colours) =>
            _grips = parameters.Zip(colours, (p, c) => new KeyValuePair<double, Color>(p, c)).OrderBy(g => g.Key).ToList();

        // Preset gradients.
        public static GH_Gradient Heat() => new GH_Gradient(new[] { 0.0, 0.4, 0.8, 1.0 },
            new[] { Color.Black, Color.FromArgb(200, 20, 0), Color.FromArgb(255, 200, 0), Color.White });

        public static GH_Gradient Forest() => new GH_Gradient(new[] { 0.0, 0.5, 1.0 },
            new[] { Color.FromArgb(20, 60, 20), Color.FromArgb(80, 160, 40), Color.FromArgb(230, 230, 150) });

        /// <summary>The colour at t, blended linearly between the grips on either side and clamped at the ends.</summary>
        public Color ColourAt(double t)
        {
            if (t <= _grips[0].Key) return _grips[0].Value;
            for (var i = 1; i < _grips.Count; i++)
            {
                if (t > _grips[i].Key) continue;
                var a = _grips[i - 1];
                var b = _grips[i];
                var f = (t - a.Key) / (b.Key - a.Key);
                int Mix(int x, int y) => (int)Math.Round(x + (y - x) * f);
                return Color.FromArgb(Mix(a.Value.A, b.Value.A), Mix(a.Value.R, b.Value.R), Mix(a.Value.G, b.Value.G), Mix(a.Value.B, b.Value.B));
            }
            return _grips[_grips.Count - 1].Value;
        }
    }
}

namespace GalapagosComponents
{
    /// <summary>The gene pool: Count numbers between Minimum and Maximum, kept as fractions of that range; new genes start at the middle.</summary>
    public class GalapagosGeneListObject : GH_Param<GH_Number>
    {
        private readonly List<double> _genes = new List<double>();

        public GalapagosGeneListObject() : base(new GH_ParamDescription("Gene Pool", "Genepool", "Contains a collection of genes")) { }
        public override Guid ComponentGuid => new Guid("21553c44-ea62-475e-a8bb-62b2a3ee5ca5");

        public double Minimum { get; set; }
        public double Maximum { get; set; } = 1;
        /// <summary>Decimal places the genes are rounded to.</summary>
        public int Decimals { get; set; } = 2;

        /// <summary>Moves each gene by up to the amount (a fraction of the range), either way, and keeps it in range.</summary>
        public void Randomize(double amount)
        {
            var r = new Random();
            for (var i = 0; i < _genes.Count; i++) _genes[i] = Math.Max(0, Math.Min(1, _genes[i] + (r.NextDouble() * 2 - 1) * amount));
        }

        public int Count
        {
            get => _genes.Count;
            set
            {
                while (_genes.Count > value) _genes.RemoveAt(_genes.Count - 1);
                while (_genes.Count < value) _genes.Add(0.5);
            }
        }

        protected override void CollectVolatileData_Custom() =>
            AddVolatileDataList(new GH_Path(0), _genes.Select(g => new GH_Number(Math.Round(Minimum + g * (Maximum - Minimum), Decimals))));
    }
}
