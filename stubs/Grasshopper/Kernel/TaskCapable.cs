// Stand-in for Grasshopper's task-capable component: with parallel computing on, a first pass
// queues one task per iteration, the tasks run in parallel, and a second pass hands their results
// out in iteration order; with it off (from the menu), one pass computes in place.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Grasshopper.Kernel
{
    public abstract class GH_TaskCapableComponent<T> : GH_Component
    {
        private Queue<T> _results;

        protected GH_TaskCapableComponent(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public bool InPreSolve { get; private set; }
        public List<Task<T>> TaskList { get; } = new List<Task<T>>();
        public bool UseTasks { get; set; } = true;

        public bool GetSolveResults(IGH_DataAccess da, out T result)
        {
            result = default;
            if (InPreSolve || _results == null || _results.Count == 0) return false;
            result = _results.Dequeue();
            return true;
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Parallel Computing", (s, e) => { UseTasks = !UseTasks; ExpireSolution(true); }, true, UseTasks);
            base.AppendAdditionalMenuItems(menu);
        }

        public override void ComputeData()
        {
            TaskList.Clear();
            _results = null;
            if (!UseTasks)
            {
                base.ComputeData();
                return;
            }
            InPreSolve = true;
            base.ComputeData();
            InPreSolve = false;
            if (TaskList.Count == 0) return;
            Task.WaitAll(TaskList.Cast<Task>().ToArray());
            _results = new Queue<T>(TaskList.Select(t => t.Result));
            TaskList.Clear();
            ClearRuntimeMessages();
            base.ComputeData();
        }
    }
}
