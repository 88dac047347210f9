using System.Linq;
using System.Text;

namespace Heteroptera.Kernel.Assets
{
    /// <summary>
    /// Readies right-to-left (Persian) text for displays that write left to right: each line is
    /// reversed, while runs of left-to-right characters (Latin letters and digits) keep their order.
    /// </summary>
    public static class ANSI_Gate
    {
        public static string Revise(string text) => string.Join("\n", (text ?? "").Split('\n').Select(ReviseLine));

        private static string ReviseLine(string line)
        {
            var result = new StringBuilder();
            for (var i = line.Length - 1; i >= 0;)
            {
                if (!IsLeftToRight(line[i])) { result.Append(line[i--]); continue; }
                var end = i;
                while (i >= 0 && (IsLeftToRight(line[i]) || line[i] == ' ' && i > 0 && IsLeftToRight(line[i - 1]))) i--;
                result.Append(line, i + 1, end - i);
            }
            return result.ToString();
        }

        private static bool IsLeftToRight(char c) => c < 128 && char.IsLetterOrDigit(c) || char.IsDigit(c);
    }
}
