// Stand-in for Grasshopper's data trees: GH_Path, GH_Structure<T> and DataTree<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    public enum GH_SimplificationMode { None, CollapseLeadingOverlaps, CollapseAllOverlaps }

    public class GH_Path : IComparable<GH_Path>
    {
        private int[] _indices;

        public GH_Path() : this(0) { }
        public GH_Path(params int[] indices) { _indices = indices == null ? new int[0] : (int[])indices.Clone(); }
        public GH_Path(GH_Path other) : this(other._indices) { }

        public int[] Indices => (int[])_indices.Clone();
        public int Length => _indices.Length;
        public int this[int index] => _indices[index];

        public GH_Path AppendElement(int element) => new GH_Path(_indices.Concat(new[] { element }).ToArray());
        public GH_Path PrependElement(int element) => new GH_Path(new[] { element }.Concat(_indices).ToArray());
        public GH_Path CullElement() => new GH_Path(_indices.Take(Math.Max(0, _indices.Length - 1)).ToArray());

        /// <summary>True when this path starts with the other one and is longer by `generations` (0: any).</summary>
        public bool IsAncestor(GH_Path descendant, int generations)
        {
            if (descendant.Length <= Length) return false;
            if (generations > 0 && descendant.Length - Length != generations) return false;
            for (var i = 0; i < Length; i++)
                if (_indices[i] != descendant._indices[i]) return false;
            return true;
        }

        /// <summary>True when this path starts the other, longer one; the gap is how many generations lie between them.</summary>
        public bool IsAncestor(GH_Path descendant, ref int generation_gap)
        {
            if (!IsAncestor(descendant, 0)) return false;
            generation_gap = descendant.Length - Length;
            return true;
        }

        /// <summary>The indices joined by the separator, put in the format's {0}.</summary>
        public string Format(string format, string separator) => string.Format(format, string.Join(separator, _indices));

        public int CompareTo(GH_Path other)
        {
            for (var i = 0; i < Math.Min(Length, other.Length); i++)
                if (_indices[i] != other._indices[i]) return _indices[i].CompareTo(other._indices[i]);
            return Length.CompareTo(other.Length);
        }

        public override bool Equals(object obj) => obj is GH_Path p && CompareTo(p) == 0;
        public static bool operator ==(GH_Path a, GH_Path b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(GH_Path a, GH_Path b) => !(a == b);
        public override int GetHashCode() => _indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", _indices) + "}";

        /// <summary>Takes the indices written in the text, as "{0;1}"; false (and unchanged) when it isn't a path.</summary>
        public bool FromString(string text)
        {
            if (!TryParse(text, out var path)) return false;
            _indices = path._indices;
            return true;
        }

        public static bool TryParse(string text, out GH_Path path)
        {
            path = null;
            var inner = text.Trim().TrimStart('{').TrimEnd('}');
            var parts = inner.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            var ids = new int[parts.Length];
            for (var i = 0; i < parts.Length; i++)
                if (!int.TryParse(parts[i].Trim(), out ids[i])) return false;
            path = new GH_Path(ids);
            return true;
        }
    }

    public interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        int PathCount { get; }
        int DataCount { get; }
        bool IsEmpty { get; }
        IList get_Branch(GH_Path path);
        IList get_Branch(int index);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
        void Clear();
        void Flatten();
        IList<System.Collections.IList> StructureProxy { get; }
    }

    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        private readonly SortedList<GH_Path, List<T>> _data = new SortedList<GH_Path, List<T>>();

        public GH_Structure() { }
        public GH_Structure(GH_Structure<T> other, bool shallowCopy)
        {
            foreach (var kv in other._data)
                _data.Add(kv.Key, kv.Value.Select(x => shallowCopy || x == null ? x : (T)x.Duplicate()).ToList());
        }

        public IList<GH_Path> Paths => _data.Keys;
        public IList<List<T>> Branches => _data.Values;
        public IList<List<T>> StructureProxy => _data.Values;
        IList<System.Collections.IList> IGH_Structure.StructureProxy => _data.Values.Cast<System.Collections.IList>().ToList();
        public int PathCount => _data.Count;
        public int DataCount => _data.Values.Sum(b => b.Count);
        public bool IsEmpty => DataCount == 0;

        public List<T> this[GH_Path path] => get_Branch(path) as List<T>;
        public IList get_Branch(GH_Path path) => _data.TryGetValue(path, out var b) ? b : null;
        public IList get_Branch(int index) => _data.Values[index];
        public GH_Path get_Path(int index) => _data.Keys[index];
        public List<T> get_DataList(GH_Path path) => this[path];
        public List<T> DataList(GH_Path path) => this[path];
        public List<T> DataList(int index) => (List<T>)get_Branch(index);
        public bool PathExists(GH_Path path) => _data.ContainsKey(path);

        public List<T> EnsurePath(GH_Path path)
        {
            if (!_data.TryGetValue(path, out var b)) _data.Add(path, b = new List<T>());
            return b;
        }
        public List<T> EnsurePath(params int[] indices) => EnsurePath(new GH_Path(indices));

        public void Append(T data) => Append(data, new GH_Path(0));
        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void AppendRange(IEnumerable<T> data) => AppendRange(data, new GH_Path(0));
        public void AppendRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);
        public bool RemovePath(GH_Path path) => _data.Remove(path);
        public void Clear() => _data.Clear();

        public void MergeStructure(GH_Structure<T> other)
        {
            foreach (var kv in other._data) AppendRange(kv.Value, kv.Key);
        }

        public GH_Structure<T> Duplicate() => new GH_Structure<T>(this, false);
        public GH_Structure<T> ShallowDuplicate() => new GH_Structure<T>(this, true);

        public List<T> FlattenData() => _data.Values.SelectMany(b => b).ToList();
        public IEnumerable<IGH_Goo> AllData(bool skipNulls) => FlattenData().Where(x => !skipNulls || x != null).Cast<IGH_Goo>();

        public void Flatten() => Flatten(new GH_Path(0));
        public void Flatten(GH_Path path)
        {
            var all = FlattenData();
            _data.Clear();
            AppendRange(all, path);
        }

        public void Graft(bool ignoreEmptyBranches)
        {
            var old = _data.ToList();
            _data.Clear();
            foreach (var kv in old)
            {
                if (kv.Value.Count == 0 && !ignoreEmptyBranches) EnsurePath(kv.Key);
                for (var i = 0; i < kv.Value.Count; i++) Append(kv.Value[i], kv.Key.AppendElement(i));
            }
        }

        /// <summary>Drops the leading indices that every path shares, keeping at least one.</summary>
        public void Simplify() => Simplify(GH_SimplificationMode.CollapseLeadingOverlaps);

        /// <summary>Drops the indices that every path shares (the leading ones only, or all of them), keeping at least one.</summary>
        public void Simplify(GH_SimplificationMode mode)
        {
            if (PathCount < 2 || mode == GH_SimplificationMode.None) return;
            var old = _data.ToList();
            var min = old.Min(kv => kv.Key.Length);
            var shared = Enumerable.Range(0, min).Where(i => old.All(kv => kv.Key[i] == old[0].Key[i])).ToList();
            if (mode == GH_SimplificationMode.CollapseLeadingOverlaps) shared = shared.TakeWhile((s, i) => s == i).ToList();
            if (shared.Count == min) shared.RemoveAt(shared.Count - 1);
            if (shared.Count == 0) return;
            _data.Clear();
            foreach (var kv in old) _data.Add(new GH_Path(kv.Key.Indices.Where((x, i) => !shared.Contains(i)).ToArray()), kv.Value);
        }

        public IEnumerator<T> GetEnumerator() => FlattenData().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => $"{PathCount} branches, {DataCount} items";
    }
}

namespace Grasshopper
{
    using Grasshopper.Kernel.Data;

    public interface IGH_DataTree
    {
        IList<GH_Path> Paths { get; }
        IList Branch(int index);
    }

    /// <summary>A tree of plain values.</summary>
    public class DataTree<T> : IGH_DataTree
    {
        private readonly SortedList<GH_Path, List<T>> _data = new SortedList<GH_Path, List<T>>();

        public DataTree() { }
        public DataTree(IEnumerable<T> data, GH_Path path) { AddRange(data, path); }

        public IList<GH_Path> Paths => _data.Keys;
        public List<List<T>> Branches => _data.Values.ToList();
        public int BranchCount => _data.Count;
        public int DataCount => _data.Values.Sum(b => b.Count);

        public List<T> Branch(GH_Path path) => _data.TryGetValue(path, out var b) ? b : null;
        public List<T> Branch(params int[] path) => Branch(new GH_Path(path));
        public List<T> Branch(int index) => _data.Values[index];
        IList IGH_DataTree.Branch(int index) => Branch(index);
        public GH_Path Path(int index) => _data.Keys[index];
        public bool PathExists(GH_Path path) => _data.ContainsKey(path);
        public bool PathExists(params int[] path) => PathExists(new GH_Path(path));

        public T this[GH_Path path, int index]
        {
            get => _data[path][index];
            set => _data[path][index] = value;
        }

        public List<T> EnsurePath(GH_Path path)
        {
            if (!_data.TryGetValue(path, out var b)) _data.Add(path, b = new List<T>());
            return b;
        }
        public List<T> EnsurePath(params int[] path) => EnsurePath(new GH_Path(path));

        public void Add(T data) => Add(data, new GH_Path(0));
        public void Add(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void AddRange(IEnumerable<T> data) => AddRange(data, new GH_Path(0));
        public void AddRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);
        public bool RemovePath(GH_Path path) => _data.Remove(path);
        public void Clear() => _data.Clear();

        public List<T> AllData() => _data.Values.SelectMany(b => b).ToList();

        public void MergeTree(DataTree<T> other)
        {
            for (var i = 0; i < other.BranchCount; i++) AddRange(other.Branch(i), other.Path(i));
        }

        public void Flatten() => Flatten(new GH_Path(0));
        public void Flatten(GH_Path path)
        {
            var all = AllData();
            _data.Clear();
            AddRange(all, path);
        }

        /// <summary>
        /// The ignoreEmptyBranches argument is ignored in this stub, so empty branches are always
        /// dropped. This differs from GH_Structure.Graft above and from Grasshopper's DataTree,
        /// which keep an empty branch when the argument is false.
        /// </summary>
        public void Graft(bool ignoreEmptyBranches)
        {
            var old = _data.ToList();
            _data.Clear();
            foreach (var kv in old)
                for (var i = 0; i < kv.Value.Count; i++) Add(kv.Value[i], kv.Key.AppendElement(i));
        }

        public override string ToString() => $"Tree (Branches: {BranchCount})";
    }
}

namespace Grasshopper.Kernel.Data
{
    /// <summary>A data tree drawn as a radial diagram: its centre on the canvas, the viewport and the longest path.</summary>
    public class GH_GraphicTreeDisplayArgs
    {
        public Grasshopper.GUI.Canvas.GH_Viewport vp = new Grasshopper.GUI.Canvas.GH_Viewport();
        public System.Drawing.PointF Centre;
        public int maxPathLength;

        public void AdjustMaxPathLength(int length) => maxPathLength = Math.Max(maxPathLength, length);

        public System.Drawing.PointF RadialCrd(float angle, float radius) =>
            new System.Drawing.PointF(Centre.X + radius * (float)Math.Cos(angle), Centre.Y + radius * (float)Math.Sin(angle));

        public System.Drawing.RectangleF RadialBox(float radius) => new System.Drawing.RectangleF(Centre.X - radius, Centre.Y - radius, 2 * radius, 2 * radius);

        public static float RadToDeg(float radians) => (float)(radians * 180 / Math.PI);

        /// <summary>An angle in degrees brought into [0, 360).</summary>
        public static float RemapDegrees(float degrees) => (degrees % 360 + 360) % 360;

        public static double Distance(System.Drawing.PointF a, System.Drawing.PointF b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    }
}
