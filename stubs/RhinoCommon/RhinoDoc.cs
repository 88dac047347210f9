// Stand-in for the modelling program's document: an in-memory table of objects (added, found,
// transformed, selected with the selection events, deleted), layers, groups, dimension styles,
// hatch patterns, tolerances, undo records and the views, whose active viewport has a camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public class RhinoDoc
    {
        private uint _undo;

        private RhinoDoc()
        {
            Objects = new ObjectTable(this);
            Layers.Add(new Layer { Name = "Default" });
        }

        /// <summary>The document the host works in; Create makes a new one active.</summary>
        public static RhinoDoc ActiveDoc { get; private set; } = new RhinoDoc();

        /// <summary>
        /// The template name is ignored and the new document starts empty; Rhino builds it from
        /// that template file.
        /// </summary>
        public static RhinoDoc Create(string modelTemplateFileName) => ActiveDoc = new RhinoDoc();

        public static event EventHandler<RhinoObjectSelectionEventArgs> SelectObjects;
        public static event EventHandler<RhinoObjectSelectionEventArgs> DeselectObjects;

        internal void OnSelection(bool selected, IEnumerable<RhinoObject> objects)
        {
            var args = new RhinoObjectSelectionEventArgs(this, selected, objects.ToArray());
            (selected ? SelectObjects : DeselectObjects)?.Invoke(this, args);
        }

        public ObjectTable Objects { get; }
        public LayerTable Layers { get; } = new LayerTable();
        public GroupTable Groups { get; } = new GroupTable();
        public DimStyleTable DimStyles { get; } = new DimStyleTable();
        public HatchPatternTable HatchPatterns { get; } = new HatchPatternTable();
        public ViewTable Views { get; } = new ViewTable();

        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public double ModelAngleToleranceRadians { get; set; } = Math.PI / 180;

        /// <summary>The names of the undo records begun so far.</summary>
        public List<string> UndoRecords { get; } = new List<string>();

        public uint BeginUndoRecord(string description)
        {
            UndoRecords.Add(description);
            return ++_undo;
        }

        /// <summary>
        /// This only checks that the number is the last one begun; nothing is recorded or undone,
        /// unlike Rhino.
        /// </summary>
        public bool EndUndoRecord(uint undoRecordSerialNumber) => undoRecordSerialNumber == _undo;
    }

    /// <summary>The program's UI thread is the host's loop: calls from other threads wait in a queue until it runs them.</summary>
    public static class RhinoApp
    {
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> Calls = new System.Collections.Concurrent.BlockingCollection<Action>();

        public static void InvokeOnUiThread(Delegate method, params object[] args) => Calls.Add(() => method.DynamicInvoke(args));

        /// <summary>The host's part: waits up to the given time for a call, then runs every call queued.</summary>
        public static void RunUiCalls(TimeSpan wait)
        {
            if (!Calls.TryTake(out var call, wait)) return;
            do call(); while (Calls.TryTake(out call));
        }
    }
}

namespace Rhino.DocObjects
{
    /// <summary>An object of the document: its geometry and attributes under an id.</summary>
    public class RhinoObject
    {
        internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Geometry = geometry;
            Attributes = attributes ?? new ObjectAttributes();
        }

        public Guid Id { get; } = Guid.NewGuid();
        public GeometryBase Geometry { get; internal set; }
        public ObjectAttributes Attributes { get; }
        internal bool Selected;
        /// <summary>
        /// Only 0 or 2 come back here; Rhino also returns 1 for a plain selection and 3 for
        /// highlighted.
        /// </summary>
        public int IsSelected(bool checkSubObjects) => Selected ? 2 : 0;
    }

    public class RhinoObjectSelectionEventArgs : EventArgs
    {
        internal RhinoObjectSelectionEventArgs(RhinoDoc document, bool selected, RhinoObject[] objects)
        {
            Document = document; Selected = selected; RhinoObjects = objects;
        }

        public RhinoDoc Document { get; }
        public bool Selected { get; }
        public RhinoObject[] RhinoObjects { get; }
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly RhinoDoc _doc;
        private readonly List<RhinoObject> _objects = new List<RhinoObject>();

        internal ObjectTable(RhinoDoc doc) { _doc = doc; }

        public int Count => _objects.Count;

        public Guid Add(GeometryBase geometry) => Add(geometry, null);

        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null) return Guid.Empty;
            var o = new RhinoObject(geometry.Duplicate(), attributes?.Duplicate());
            _objects.Add(o);
            return o.Id;
        }

        public Guid AddText(TextEntity text) => Add(text, null);
        public Guid AddText(TextEntity text, ObjectAttributes attributes) => Add(text, attributes);
        public Guid AddText(Rhino.Display.Text3d text, ObjectAttributes attributes) =>
            Add(new TextEntity { Plane = text.TextPlane, PlainText = text.Text, TextHeight = text.Height }, attributes);
        public Guid AddTextDot(string text, Point3d location, ObjectAttributes attributes) => Add(new TextDot(text, location), attributes);
        public Guid AddHatch(Hatch hatch) => Add(hatch, null);
        public Guid AddHatch(Hatch hatch, ObjectAttributes attributes) => Add(hatch, attributes);
        public Guid AddCircle(Circle circle, ObjectAttributes attributes) => Add(new ArcCurve(circle), attributes);

        public RhinoObject FindId(Guid objectId) => _objects.FirstOrDefault(o => o.Id == objectId);

        /// <summary>Moves an object, or a transformed copy of it when the original is kept; the id of the result.</summary>
        public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal)
        {
            var o = FindId(objectId);
            if (o == null) return Guid.Empty;
            var g = o.Geometry.Duplicate();
            if (!g.Transform(xform)) return Guid.Empty;
            if (deleteOriginal) { o.Geometry = g; return o.Id; }
            return Add(g, o.Attributes);
        }

        public bool Select(Guid objectId) => Select(objectId, true);

        public bool Select(Guid objectId, bool select)
        {
            var o = FindId(objectId);
            if (o == null) return false;
            o.Selected = select;
            _doc.OnSelection(select, new[] { o });
            return true;
        }

        public bool Delete(Guid objectId, bool quiet)
        {
            var o = FindId(objectId);
            if (o == null) return false;
            if (o.Selected) Select(objectId, false);
            return _objects.Remove(o);
        }

        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => _objects.Where(o => o.Selected).ToList();

        public IEnumerator<RhinoObject> GetEnumerator() => _objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LayerTable : IEnumerable<Layer>
    {
        private readonly List<Layer> _layers = new List<Layer>();

        public int Count => _layers.Count;
        public Layer this[int index] => _layers[index];
        /// <summary>The layer new objects go on: the first one, Default.</summary>
        public int CurrentLayerIndex => 0;

        /// <summary>Adds a layer under a new name; -1 when the name is taken or not valid.</summary>
        public int Add(Layer layer)
        {
            if (!Layer.IsValidName(layer.Name) || FindName(layer.Name) != null) return -1;
            layer.Index = _layers.Count;
            _layers.Add(layer);
            return layer.Index;
        }

        public int Add(string layerName, System.Drawing.Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });

        public Layer FindName(string layerName) => _layers.FirstOrDefault(l => string.Equals(l.Name, layerName, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<Layer> GetEnumerator() => _layers.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Groups by index; an object belongs to the groups its attributes list.</summary>
    public class GroupTable
    {
        private readonly List<string> _names = new List<string>();
        private readonly Dictionary<int, List<Guid>> _members = new Dictionary<int, List<Guid>>();

        public int Count => _names.Count;

        public int Add() => Add(null, new Guid[0]);
        public int Add(IEnumerable<Guid> objectIds) => Add(null, objectIds);
        public int Add(string groupName) => Add(groupName, new Guid[0]);

        /// <summary>A new group, named or not; -1 when the name is taken.</summary>
        public int Add(string groupName, IEnumerable<Guid> objectIds)
        {
            if (groupName != null && _names.Contains(groupName)) return -1;
            _names.Add(groupName);
            _members[_names.Count - 1] = new List<Guid>();
            AddToGroup(_names.Count - 1, objectIds);
            return _names.Count - 1;
        }

        public bool AddToGroup(int groupIndex, Guid objectId) => AddToGroup(groupIndex, new[] { objectId });

        public bool AddToGroup(int groupIndex, IEnumerable<Guid> objectIds)
        {
            if (!_members.TryGetValue(groupIndex, out var members)) return false;
            foreach (var id in objectIds)
            {
                var o = RhinoDoc.ActiveDoc.Objects.FindId(id);
                if (o == null || members.Contains(id)) continue;
                members.Add(id);
                o.Attributes.AddToGroup(groupIndex);
            }
            return true;
        }

        public string[] GroupNames(bool ignoreDeletedGroups) => _names.ToArray();

        /// <summary>The objects in a group, in the order they joined it.</summary>
        public RhinoObject[] GroupMembers(int groupIndex) =>
            _members.TryGetValue(groupIndex, out var m) ? m.Select(RhinoDoc.ActiveDoc.Objects.FindId).Where(o => o != null).ToArray() : new RhinoObject[0];
    }

    public class DimStyleTable : IEnumerable<DimensionStyle>
    {
        private readonly List<DimensionStyle> _styles = new List<DimensionStyle>();

        internal DimStyleTable() => Add("Default");

        public DimensionStyle this[int index] => _styles[index];

        public int Add(string name)
        {
            if (FindName(name) != null) return -1;
            _styles.Add(new DimensionStyle { Name = name, Index = _styles.Count, Id = Guid.NewGuid() });
            return _styles.Count - 1;
        }

        public DimensionStyle FindName(string name) => _styles.FirstOrDefault(s => s.Name == name);

        public bool Modify(DimensionStyle newSettings, int dimstyleIndex, bool quiet)
        {
            if (dimstyleIndex < 0 || dimstyleIndex >= _styles.Count) return false;
            newSettings.Index = dimstyleIndex;
            _styles[dimstyleIndex] = newSettings;
            return true;
        }

        public IEnumerator<DimensionStyle> GetEnumerator() => _styles.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The patterns a new document starts with.</summary>
    public class HatchPatternTable : IEnumerable<HatchPattern>
    {
        private readonly List<HatchPattern> _patterns = new[] { "Solid", "Hatch1", "Hatch2", "Grid" }
            .Select((n, i) => new HatchPattern { Name = n, Index = i, FillType = i == 0 ? HatchPatternFillType.Solid : HatchPatternFillType.Lines }).ToList();

        public HatchPattern this[int index] => _patterns[index];
        public int Count => _patterns.Count;

        public IEnumerator<HatchPattern> GetEnumerator() => _patterns.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ViewTable
    {
        public RhinoView ActiveView { get; } = new RhinoView();
    }
}

public static class LayerNames
{
    extension(Layer)
    {
        /// <summary>A name is valid when it has some text, no path separator and no control characters.</summary>
        public static bool IsValidName(string name) =>
            !string.IsNullOrWhiteSpace(name) && !name.Contains("::") && !name.Any(char.IsControl) && name.Trim() == name;
    }
}
