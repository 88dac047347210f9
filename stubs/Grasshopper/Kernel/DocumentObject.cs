// Stand-in for Grasshopper's document objects: the object, active-object and parameter contracts,
// their runtime messages, stored values, menus and expiry.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list, tree }
    public enum GH_Exposure { hidden = -1, primary = 2, secondary = 4, tertiary = 8, quarternary = 16, quinary = 32, senary = 64, septenary = 128 }
    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error, Suggestion }
    public enum GH_SolutionPhase { Blank, Collected, Computed, Failed }
    public enum GH_ParameterSide { Input, Output }
    public enum GH_DataMapping { None, Flatten, Graft }
    public enum GH_ParamKind { floating, input, output }
    public enum GH_ParamWireDisplay { @default, faint, hidden }
    public enum GH_LoadingInstruction { Proceed, Abort }
    public enum GH_DocumentContext { None, Loaded, Unloaded, Open, Close, Lock, Unlock }

    public interface IGH_InstanceDescription
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        string Category { get; set; }
        string SubCategory { get; set; }
        Guid InstanceGuid { get; }
    }

    public interface IGH_DocumentObject : IGH_InstanceDescription
    {
        Guid ComponentGuid { get; }
        GH_Exposure Exposure { get; }
        IGH_Attributes Attributes { get; set; }
        void CreateAttributes();
        GH_Document OnPingDocument();
        void ExpireSolution(bool recompute);
        bool AppendMenuItems(ToolStripDropDown menu);
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }

    public interface IGH_ActiveObject : IGH_DocumentObject
    {
        bool Locked { get; set; }
        GH_SolutionPhase Phase { get; set; }
        void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text);
        GH_RuntimeMessageLevel RuntimeMessageLevel { get; }
        IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
        void ClearData();
        void CollectData();
        void ComputeData();
    }

    public interface IGH_Param : IGH_ActiveObject
    {
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        GH_ParamKind Kind { get; }
        IList<IGH_Param> Sources { get; }
        IList<IGH_Param> Recipients { get; }
        int SourceCount { get; }
        IGH_Structure VolatileData { get; }
        int VolatileDataCount { get; }
        GH_DataMapping DataMapping { get; set; }
        bool Simplify { get; set; }
        bool Reverse { get; set; }
        string TypeName { get; }
        Type Type { get; }
        bool MutableNickName { get; set; }
        GH_ParamWireDisplay WireDisplay { get; set; }
        void AddSource(IGH_Param source);
        void RemoveSource(IGH_Param source);
        void RemoveAllSources();
    }

    public class GH_InstanceDescription : IGH_InstanceDescription
    {
        public GH_InstanceDescription(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name; NickName = nickname; Description = description; Category = category; SubCategory = subCategory;
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public Guid InstanceGuid { get; internal set; } = Guid.NewGuid();
    }

    public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
    {
        protected IGH_Attributes m_attributes;
        private readonly SortedDictionary<string, object> _values = new SortedDictionary<string, object>();

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public abstract Guid ComponentGuid { get; }
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;

        public IGH_Attributes Attributes
        {
            get { if (m_attributes == null) CreateAttributes(); return m_attributes; }
            set => m_attributes = value;
        }

        public abstract void CreateAttributes();

        /// <summary>The document the object (or the component that holds it) was added to.</summary>
        internal GH_Document Document;
        internal IGH_DocumentObject Owner;
        public GH_Document OnPingDocument() => Document ?? (Owner as GH_DocumentObject)?.OnPingDocument();

        public virtual void ExpireSolution(bool recompute) { }
        /// <summary>
        /// This is empty in this stub. In Grasshopper, expiring the preview drops the object's
        /// cached preview so the Rhino viewports draw it anew.
        /// </summary>
        public virtual void ExpirePreview(bool redraw) { }
        /// <summary>Asks the canvas to redraw the object; the stand-in canvas draws anew on each render, so there is nothing to tell.</summary>
        public void OnDisplayExpired(bool redraw) { }
        public virtual void AddedToDocument(GH_Document document) { }
        public virtual void RemovedFromDocument(GH_Document document) { }
        public virtual void DocumentContextChanged(GH_Document document, GH_DocumentContext context) { }

        /// <summary>
        /// This stub keeps only the name in the document's UndoNames, and keeps nothing when there
        /// is no document. Grasshopper records an action on the document's undo server that can
        /// really be undone.
        /// </summary>
        public void RecordUndoEvent(string name) => OnPingDocument()?.UndoNames.Add(name);

        public T GetValue<T>(string name, T defaultValue) =>
            !_values.TryGetValue(name, out var v) ? defaultValue : v is T t ? t : (T)Convert.ChangeType(v, typeof(T));

        public void SetValue<T>(string name, T value) => _values[name] = value;

        /// <summary>Stores the object's names and values set through SetValue.</summary>
        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetString("Name", Name);
            writer.SetString("NickName", NickName);
            var values = (GH_Chunk)writer.CreateChunk("Values");
            foreach (var kv in _values) values.SetItem(kv.Key, kv.Value);
            return true;
        }

        public virtual bool Read(GH_IReader reader)
        {
            if (reader.ItemExists("NickName")) NickName = reader.GetString("NickName");
            var values = reader.FindChunk("Values") as GH_Chunk;
            if (values != null)
                foreach (var name in values.ItemNames) _values[name] = values.GetItem(name);
            return true;
        }

        // Menus
        public virtual bool AppendMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, NickName).Enabled = false;
            Menu_AppendSeparator(menu);
            AppendAdditionalMenuItems(menu);
            return true;
        }

        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

        public static ToolStripSeparator Menu_AppendSeparator(ToolStrip menu)
        {
            if (menu.Items.Count == 0 || menu.Items[menu.Items.Count - 1] is ToolStripSeparator) return null;
            var s = new ToolStripSeparator();
            menu.Items.Add(s);
            return s;
        }

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text) => Menu_AppendItem(menu, text, null, null, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click) => Menu_AppendItem(menu, text, click, null, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled) => Menu_AppendItem(menu, text, click, null, enabled, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled, bool @checked) => Menu_AppendItem(menu, text, click, null, enabled, @checked);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon) => Menu_AppendItem(menu, text, click, icon, true, false);

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon, bool enabled, bool @checked)
        {
            var item = new ToolStripMenuItem(text, icon) { Enabled = enabled, Checked = @checked };
            if (click != null) item.Click += click;
            menu.Items.Add(item);
            return item;
        }

        /// <summary>A number box in a menu, between min and max.</summary>
        public static ToolStripItem Menu_AppendDigitScrollerItem(ToolStripDropDown menu, decimal min, decimal max, decimal value, int decimals)
        {
            // A NumericUpDown stands in for Grasshopper's own digit scroller control. Setting a
            // value outside min to max makes it throw.
            var box = new NumericUpDown { Minimum = min, Maximum = max, Value = value, DecimalPlaces = decimals };
            var item = new ToolStripControlHost(box);
            menu.Items.Add(item);
            return item;
        }

        /// <summary>The stand-in keeps no icon cache, so there is nothing to drop.</summary>
        public void DestroyIconCache() { }

        /// <summary>Puts a Windows Forms control in a menu; its key presses go to the handler.</summary>
        public static GUI.GH_MenuTextBox Menu_AppendTextItem(ToolStripDropDown menu, string text, GUI.GH_MenuTextBox.KeyDownEventHandler keydown,
            GUI.GH_MenuTextBox.TextChangedEventHandler textchanged, bool enabled)
        {
            var item = new GUI.GH_MenuTextBox(text, keydown, textchanged) { Enabled = enabled };
            menu.Items.Add(item);
            return item;
        }

        public static GUI.GH_MenuCustomControl Menu_AppendCustomItem(ToolStrip menu, Control control, GUI.GH_MenuCustomControl.KeyDownHandler keydown, bool enabled, int width, bool lockWidth)
        {
            var item = new GUI.GH_MenuCustomControl(control, keydown) { Enabled = enabled };
            control.Width = width;
            menu.Items.Add(item);
            return item;
        }
    }

    /// <summary>An object that takes part in solutions: phase, messages and expiry.</summary>
    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> _messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public bool Locked { get; set; }
        public GH_SolutionPhase Phase { get; set; }

        public virtual void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text) =>
            _messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));

        public GH_RuntimeMessageLevel RuntimeMessageLevel =>
            _messages.Count == 0 ? GH_RuntimeMessageLevel.Blank : _messages.Max(m => m.Key);

        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) =>
            _messages.Where(m => m.Key == level).Select(m => m.Value).ToList();

        public void ClearRuntimeMessages() => _messages.Clear();

        /// <summary>Counts the expiries, so a solve can tell it was expired while it ran.</summary>
        internal int ClearCount;

        public virtual void ClearData()
        {
            ClearCount++;
            Phase = GH_SolutionPhase.Blank;
            ClearRuntimeMessages();
        }

        public virtual void CollectData() => Phase = GH_SolutionPhase.Collected;
        public virtual void ComputeData() => Phase = GH_SolutionPhase.Computed;

        /// <summary>Clears this object and everything downstream; with recompute, a new solution follows.</summary>
        public override void ExpireSolution(bool recompute)
        {
            if (Owner is IGH_ActiveObject owner) { owner.ExpireSolution(recompute); return; }
            ClearData();
            ExpireDownStreamObjects();
            if (recompute) OnPingDocument()?.NewSolution(false);
        }

        protected virtual void ExpireDownStreamObjects() { }

        /// <summary>Expires the given parameters' recipients (a component's input expires the component) unless their top-level object already is.</summary>
        internal static void ExpireRecipients(IEnumerable<IGH_Param> parameters)
        {
            foreach (var p in parameters)
            foreach (var r in p.Recipients.ToList())
            {
                var top = (r as GH_DocumentObject)?.Owner ?? r;
                if (top is IGH_ActiveObject a && a.Phase != GH_SolutionPhase.Blank) r.ExpireSolution(false);
            }
        }
    }
}

namespace Grasshopper.Kernel.Undo
{
    /// <summary>A record of undoable actions; the stand-in's objects record only the undo names.</summary>
    public class GH_UndoRecord { }
}

namespace Grasshopper.GUI
{
    using System.Windows.Forms;

    /// <summary>A menu item holding a text box.</summary>
    public class GH_MenuTextBox : ToolStripTextBox
    {
        public delegate void KeyDownEventHandler(GH_MenuTextBox sender, KeyEventArgs e);
        public delegate void TextChangedEventHandler(GH_MenuTextBox sender, string text);

        public GH_MenuTextBox(string text, KeyDownEventHandler keydown, TextChangedEventHandler textchanged)
        {
            Text = text;
            if (keydown != null) KeyDown += (s, e) => keydown(this, e);
            if (textchanged != null) TextChanged += (s, e) => textchanged(this, Text);
        }
    }

    /// <summary>A menu item that holds a Windows Forms control.</summary>
    public class GH_MenuCustomControl : ToolStripControlHost
    {
        public delegate void KeyDownHandler(GH_MenuCustomControl sender, KeyEventArgs e);

        public GH_MenuCustomControl(Control control, KeyDownHandler keydown) : base(control)
        {
            if (keydown != null) control.KeyDown += (s, e) => keydown(this, e);
        }
    }
}
