// Stand-in for GH_IO: named items and nested chunks that objects write and read, kept in memory and
// saved to or loaded from an XML file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace GH_IO.Serialization
{
    public interface GH_IWriter
    {
        void SetInt32(string name, int value);
        void SetInt32(string name, int index, int value);
        void SetDouble(string name, double value);
        void SetString(string name, string value);
        void SetByteArray(string name, byte[] value);
        void SetDoubleArray(string name, double[] value);
        void SetDoubleArray(string name, int index, double[] value);
        GH_IWriter CreateChunk(string name);
    }

    public interface GH_IReader
    {
        bool ItemExists(string name);
        int GetInt32(string name);
        int GetInt32(string name, int index);
        double GetDouble(string name);
        string GetString(string name);
        byte[] GetByteArray(string name);
        double[] GetDoubleArray(string name);
        double[] GetDoubleArray(string name, int index);
        bool TryGetInt32(string name, ref int value);
        bool TryGetDouble(string name, ref double value);
        GH_IReader FindChunk(string name);
    }

    /// <summary>One node of an archive: typed items by name, and child chunks.</summary>
    public class GH_Chunk : GH_IWriter, GH_IReader
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();
        private readonly List<GH_Chunk> _chunks = new List<GH_Chunk>();

        public GH_Chunk(string name) { Name = name; }

        public string Name { get; }
        public IEnumerable<string> ItemNames => _items.Keys;

        internal void SetItem(string name, object value) => _items[name] = value;
        internal object GetItem(string name) => _items[name];

        public void SetInt32(string name, int value) => _items[name] = value;
        public void SetInt32(string name, int index, int value) => _items[$"{name}({index})"] = value;
        public void SetDouble(string name, double value) => _items[name] = value;
        public void SetString(string name, string value) => _items[name] = value;
        public void SetByteArray(string name, byte[] value) => _items[name] = value;
        public void SetDoubleArray(string name, double[] value) => _items[name] = value;
        public void SetDoubleArray(string name, int index, double[] value) => _items[$"{name}({index})"] = value;

        public GH_IWriter CreateChunk(string name)
        {
            var c = new GH_Chunk(name);
            _chunks.Add(c);
            return c;
        }

        public bool ItemExists(string name) => _items.ContainsKey(name);
        private T Get<T>(string name) => _items.TryGetValue(name, out var v) ? (T)v : throw new KeyNotFoundException("No item named " + name);
        public int GetInt32(string name) => Get<int>(name);
        public int GetInt32(string name, int index) => Get<int>($"{name}({index})");
        public double GetDouble(string name) => Get<double>(name);
        public string GetString(string name) => Get<string>(name);
        public byte[] GetByteArray(string name) => Get<byte[]>(name);
        public double[] GetDoubleArray(string name) => Get<double[]>(name);
        public double[] GetDoubleArray(string name, int index) => Get<double[]>($"{name}({index})");

        private bool TryGet<T>(string name, ref T value)
        {
            if (!(_items.TryGetValue(name, out var v) && v is T t)) return false;
            value = t;
            return true;
        }
        public bool TryGetInt32(string name, ref int value) => TryGet(name, ref value);
        public bool TryGetDouble(string name, ref double value) => TryGet(name, ref value);

        public GH_IReader FindChunk(string name) => _chunks.FirstOrDefault(c => c.Name == name);

        public XElement ToXml() =>
            new XElement("chunk", new XAttribute("name", Name),
                _items.Select(kv => new XElement("item", new XAttribute("name", kv.Key),
                    new XAttribute("type", kv.Value.GetType().Name), Encode(kv.Value))),
                _chunks.Select(c => c.ToXml()));

        public static GH_Chunk FromXml(XElement e)
        {
            var c = new GH_Chunk((string)e.Attribute("name"));
            foreach (var item in e.Elements("item"))
                c._items[(string)item.Attribute("name")] = Decode((string)item.Attribute("type"), item.Value);
            foreach (var child in e.Elements("chunk")) c._chunks.Add(FromXml(child));
            return c;
        }

        private static string Encode(object v)
        {
            switch (v)
            {
                case byte[] b: return Convert.ToBase64String(b);
                case double[] d: return string.Join(" ", d.Select(x => x.ToString("R", CultureInfo.InvariantCulture)));
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return v.ToString();
            }
        }

        private static object Decode(string type, string text)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case nameof(Boolean): return bool.Parse(text);
                case nameof(Int32): return int.Parse(text, inv);
                case nameof(Double): return double.Parse(text, inv);
                case "Byte[]": return Convert.FromBase64String(text);
                case "Double[]": return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, inv)).ToArray();
                default: return text;
            }
        }
    }
}
