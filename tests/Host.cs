using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using Xunit;

// The host is single-threaded, as Grasshopper is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs a definition through the example host and reads its printed outputs.</summary>
    public class Run
    {
        public Definition Definition { get; }
        public string[] Lines { get; }

        public Run(string json)
        {
            Host.Load();
            Definition = new Definition(json);
            var w = new StringWriter();
            Definition.Run(w);
            Lines = w.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l != "").ToArray();
        }

        /// <summary>The printed values of one output ("id.Output"), optionally of one path, in order.</summary>
        public string[] Values(string output, string path = null) =>
            Lines.Where(l => l.StartsWith(output + " " + (path ?? "{")))
                .Select(l => l.Substring(l.IndexOf("] ", output.Length) + 2)).ToArray();

        public double[] Numbers(string output, string path = null) =>
            Values(output, path).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();

        public string[] Paths(string output) =>
            Lines.Where(l => l.StartsWith(output + " {")).Select(l => l.Substring(output.Length + 1).Split(' ')[0]).Distinct().ToArray();
    }
}
