// Stand-in for Grasshopper's document: the objects on the canvas, a solution that runs them in wire
// order, expiry, scheduled solutions and the solution events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Grasshopper.Kernel
{
    public delegate void GH_ScheduleDelegate(GH_Document doc);

    public class GH_SolutionEventArgs : EventArgs
    {
        public GH_SolutionEventArgs(GH_Document document) { Document = document; }
        public GH_Document Document { get; }
    }

    public enum GH_ProcessStep { Process, PostProcess }

    public class GH_DocObjectEventArgs : EventArgs
    {
        public GH_DocObjectEventArgs(GH_Document document, IEnumerable<IGH_DocumentObject> objects) { Document = document; Objects = objects.ToList(); }
        public GH_Document Document { get; }
        public List<IGH_DocumentObject> Objects { get; }
    }

    public class GH_Document
    {
        private readonly List<IGH_DocumentObject> _objects = new List<IGH_DocumentObject>();
        private readonly List<KeyValuePair<DateTime, GH_ScheduleDelegate>> _scheduled = new List<KeyValuePair<DateTime, GH_ScheduleDelegate>>();
        private bool _again;

        public IList<IGH_DocumentObject> Objects => _objects.AsReadOnly();
        public int ObjectCount => _objects.Count;
        public System.Drawing.Color PreviewColourSelected { get; set; } = System.Drawing.Color.FromArgb(130, 255, 0);
        public GH_ProcessStep SolutionState { get; private set; } = GH_ProcessStep.PostProcess;
        public List<string> UndoNames { get; } = new List<string>();
        /// <summary>How many solutions have run.</summary>
        public int SolutionCount { get; private set; }

        public event EventHandler<GH_SolutionEventArgs> SolutionEnd;
        /// <summary>Raised when objects are deleted (the example host deletes none).</summary>
        public event EventHandler<GH_DocObjectEventArgs> ObjectsDeleted;

        public bool AddObject(IGH_DocumentObject obj, bool update, int index = int.MaxValue)
        {
            if (obj is GH_DocumentObject o) o.Document = this;
            if (obj.Attributes == null) obj.CreateAttributes();
            (obj as IGH_VariableParameterComponent)?.VariableParameterMaintenance();
            (obj as IGH_Component)?.Params.OnParametersChanged();
            obj.Attributes.PerformLayout();
            _objects.Insert(Math.Min(Math.Max(index, 0), _objects.Count), obj);
            (obj as GH_DocumentObject)?.AddedToDocument(this);
            if (update) NewSolution(false);
            return true;
        }

        public IGH_DocumentObject FindObject(Guid id, bool topLevelOnly)
        {
            foreach (var o in _objects)
            {
                if (o.InstanceGuid == id) return o;
                if (!topLevelOnly && o is IGH_Component c)
                    foreach (var p in c.Params)
                        if (p.InstanceGuid == id) return p;
            }
            return null;
        }

        /// <summary>Solves every expired object, upstream first. Asked for during a solution, another one follows it.</summary>
        public void NewSolution(bool expireAllObjects)
        {
            if (SolutionState != GH_ProcessStep.PostProcess) { _again = true; return; }
            if (expireAllObjects)
                foreach (var o in _objects.OfType<IGH_ActiveObject>()) o.ClearData();
            var rounds = 0;
            do
            {
                _again = false;
                SolutionState = GH_ProcessStep.Process;
                var visiting = new HashSet<IGH_DocumentObject>();
                foreach (var o in _objects.ToList()) Solve(o, visiting);
                SolutionCount++;
                SolutionState = GH_ProcessStep.PostProcess;
                SolutionEnd?.Invoke(this, new GH_SolutionEventArgs(this));
            } while (_again && ++rounds < 20);
        }

        private void Solve(IGH_DocumentObject obj, HashSet<IGH_DocumentObject> visiting)
        {
            if (!(obj is IGH_ActiveObject active) || active.Phase == GH_SolutionPhase.Computed || !visiting.Add(obj)) return;
            var inputs = obj is IGH_Component c ? c.Params.Input : obj is IGH_Param p ? new List<IGH_Param> { p } : new List<IGH_Param>();
            foreach (var source in inputs.SelectMany(i => i.Sources))
                Solve(((GH_DocumentObject)source).Owner ?? source, visiting);
            if (active.Locked) { active.Phase = GH_SolutionPhase.Computed; return; }
            (active as GH_ActiveObject)?.ClearRuntimeMessages();
            active.CollectData();
            active.ComputeData();
        }

        public void ScheduleSolution(int delay) => ScheduleSolution(delay, null);

        /// <summary>
        /// This stub only queues the delay and callback. Grasshopper solves on its own once the
        /// delay has passed, but here nothing runs until the host calls RunScheduledSolution.
        /// </summary>
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback) =>
            _scheduled.Add(new KeyValuePair<DateTime, GH_ScheduleDelegate>(DateTime.Now.AddMilliseconds(Math.Max(0, delay)), callback));

        /// <summary>
        /// The host's part: waits for the earliest scheduled solution, runs every callback that is due
        /// by then, then solves. False when nothing is scheduled.
        /// </summary>
        public bool RunScheduledSolution()
        {
            if (_scheduled.Count == 0) return false;
            var due = _scheduled.Min(s => s.Key);
            var wait = due - DateTime.Now;
            if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            var now = _scheduled.Where(s => s.Key <= due).ToList();
            foreach (var s in now) _scheduled.Remove(s);
            foreach (var s in now) s.Value?.Invoke(this);
            NewSolution(false);
            return true;
        }
    }
}
