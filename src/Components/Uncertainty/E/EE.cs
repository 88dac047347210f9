/*
 * Produces numbers and vectors that drift smoothly and at random over repeated solutions. For each
 * output, both components keep a list of random targets and a matching list of their ages in
 * fields that last between solutions. Each solve may add a target, ages every target by 1/Steps,
 * drops those past age 1, and pulls the current state toward the targets, weighted by the Dig
 * envelope. When a timer mode is chosen from the context menu, SolveInstance schedules its own
 * next solution; otherwise an external timer or an input change drives each step.
 */
namespace Heteroptera.Components.Uncertainty.E
{
    /// <summary>
    /// Streams N scalar noise values, each a state pulled toward random targets in [0, 1) and
    /// output as (state - 0.5)·4.
    /// </summary>
    public class Noise_Oscilator : Heteroptera.Components.Vectors.A_Vectors.Heteroptera_Component
    {
        System.Random _seeder = new System.Random();
        /// <summary>
        /// _lifes[i] holds the ages of oscillator i's targets and is kept aligned index by index
        /// with _noiseNodes[i]. _sts[i] is the oscillator's current state and _noises[i] its output
        /// value.
        /// </summary>
        System.Collections.Generic.List<System.Collections.Generic.List<double>> _lifes;
        System.Collections.Generic.List<System.Collections.Generic.List<double>> _noiseNodes;
        System.Collections.Generic.List<double> _noises;
        System.Collections.Generic.List<double> _sts;
        /// <summary>
        /// Timer intervals in milliseconds, indexed by the stored referenceAll mode. Mode 0 turns
        /// the timer off, so the -1 entry is never scheduled.
        /// </summary>
        readonly int[] _spds;

        public Noise_Oscilator() 
          : base(
              "Noise", "Noise Oscillator(streaming noise)\nRight-click to choose the internal timer (with three options), or turn off the internal engine and use a Grasshopper timer instead.") { _spds = new[] {-1, 96, 32, 8}; }

        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.noiseee;
        public override System.Guid ComponentGuid => new System.Guid("{8bc04d26-8e9d-44fc-b727-ac397bf25bf7}");

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            // referenceAll falls back to 2 (32 ms) when never set, so that item is checked by
            // default.
            Menu_AppendItem(menu, "Self-Engine off", Menu_Clicked, true, GetValue("referenceAll",2) == 0);
            Menu_AppendItem(menu, "Slow (96ms)", Menu_Clicked, true, GetValue("referenceAll", 2) == 1);
            Menu_AppendItem(menu, "Edge (32ms)", Menu_Clicked, true, GetValue("referenceAll", 2) == 2);
            Menu_AppendItem(menu, "Fast (8ms)", Menu_Clicked, true, GetValue("referenceAll", 2) == 3);           
            Menu_AppendSeparator(menu);
        }
         private void Menu_Clicked(object sender, System.EventArgs e)
        {
            RecordUndoEvent("reference mode");
            // Menu items are told apart by their text, so these labels must match the ones added
            // in AppendAdditionalMenuItems exactly.
            switch (sender.ToString())
            {
                case "Slow (96ms)":
                    SetValue("referenceAll", 1);
                    break;
                case "Edge (32ms)":
                    SetValue("referenceAll", 2);
                    break;
                case "Fast (8ms)":
                    SetValue("referenceAll", 3);
                    break;
                case "Self-Engine off":
                    SetValue("referenceAll", 0);
                    break;
            }
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {        
            pManager.AddNumberParameter("Likelihood", "L", "Likelihood of events that causes the noise", Grasshopper.Kernel.GH_ParamAccess.item, 0.3);
            pManager.AddIntegerParameter("Steps", "S", "Interval of time for digesting events as a smooth behavior ", Grasshopper.Kernel.GH_ParamAccess.item, 30);
            pManager.AddIntegerParameter("Number", "N", "The number of  oscillators", Grasshopper.Kernel.GH_ParamAccess.item,10);            
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {           
            pManager.Register_DoubleParam("Noise", "N", "Oscillating Noise Numbers", Grasshopper.Kernel.GH_ParamAccess.list);          
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess da)
        {    
            
            int dur = _spds[GetValue("referenceAll", 2)];
            bool clock = GetValue("referenceAll",2) > 0;
            int steps = 20;
            double like = 0;
            int n = 0;

            da.GetData(0, ref like);
            da.GetData(1, ref steps);
            da.GetData(2, ref n);
            // Fixed peak position passed to Dig; the Likelihood input only sets the odds of
            // events.
            double likee = 0.3;
            steps = steps < 1 ? 1 : steps;
            // Targets age by dig on each solve, so a target is dropped about Steps solutions after
            // it is added. Steps below 1 is clamped to 1 to avoid dividing by zero.
            double dig = 1.0 / steps;
            
            System.Random rint = new System.Random(_seeder.Next());
            System.Random rtime = new System.Random(_seeder.Next()+1);
            
            // The fields start null, so on the first solve reading Count throws and the catch
            // block creates all the per-oscillator lists.
            try
            {
                var _ = _noiseNodes.Count;
            }
            catch
            {
                _noiseNodes = new System.Collections.Generic.List<System.Collections.Generic.List<double>> ();
                rint = new System.Random(_seeder.Next() + 43);
                
                _lifes = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();
                _sts = new System.Collections.Generic.List<double>();
                _noises = new System.Collections.Generic.List<double>();
                _seeder = new System.Random();
            }
            //Adjusting noise numbers
            int p = _noises.Count;           
            // Grows or trims the lists to match Number while keeping existing oscillators' state,
            // so changing N does not restart the others. New oscillators start at state 0 with one
            // random target of age 0.
            if (p < n)
            {
                for (int i = p; i < n; i++)
                {
                    _sts.Add(0);
                    _lifes.Add(new System.Collections.Generic.List<double>());
                    _lifes[i].Add(0);
                    _noiseNodes.Add(new System.Collections.Generic.List<double>());
                    _noiseNodes[i].Add(rint.NextDouble());
                    _noises.Add(0);
                }
            }
            else if (p > n)
            {
                _noises.RemoveRange(n, p - n);
                _lifes.RemoveRange(n, p - n);
                _sts.RemoveRange(n, p - n);
                _noiseNodes.RemoveRange(n, p - n);
            }
           
            //Begin solution
            rint = new System.Random(_seeder.Next());
            for (int i = 0; i < n; i++)
            {
                // The single | evaluates both sides, so _seeder advances for every oscillator.
                // When the test passes, rtime and rint are stepped ahead, which shifts the random
                // values this oscillator gets.
                if (i == 0 |_seeder.NextDouble() < like)
                {
                  
                    rtime.Next();
                    rtime.Next();
                    rint.Next();
                }
               
                int l = _lifes[i].Count;                
                // An oscillator is topped up to at least two targets and otherwise gains one with
                // odds Likelihood per solve.
                if (l < 2 || (rtime.NextDouble() < like))
                {
                      _noiseNodes[i].Add(rint.NextDouble());
                    _lifes[i].Add(0);
                    l++;
                }

                // Removes each expired target from both lists at the same index so ages stay
                // matched to their targets.
                for (int j = 0; j < l; j++)
                {
                    _lifes[i][j] += dig;
                    if (_lifes[i][j] > 1.0)
                    {
                        _noiseNodes[i].RemoveAt(j);
                        _lifes[i].RemoveAt(j);
                        l = l - 1;
                    }
                }
                
                double sum = 0;               
                // Weighted pull toward each target, scaled by dig so that larger Steps gives
                // slower motion. For example, with state 0.2, one target 0.8 at age 0.15 and Steps
                // 30, Dig gives 0.5, so the state moves by 0.6·0.5/30 = 0.01.
                for (int m = 0; m < l; m++)
                {
                    sum += (_noiseNodes[i][m] - _sts[i]) * Dig(_lifes[i][m],likee);      
                }
                _sts[i] += sum * dig;

                // Centres state 0.5 at zero and stretches the range, so states 0 and 1 map to -2
                // and 2.
                _noises[i] = (_sts[i] - 0.5) * 4;
            }
           
             da.SetDataList(0, _noises);
          
            //Scheduling
            if (clock)
            {
                var doc = OnPingDocument();
                if (doc != null)
                {
                    doc.ScheduleSolution(dur, ScheduleCallback);
                }
            }
        }
          private void ScheduleCallback(Grasshopper.Kernel.GH_Document document)
        {
                   ExpireSolution(false);
        }


        /// <summary>
        /// Envelope over a target's age x. It rises linearly to 1 as x nears s, then follows
        /// (s-1)(x-1) down to 0 at x = 1. With s = 0.3, x = 0.15 gives 0.5 and x = 0.65 gives
        /// 0.245; at x = s the second branch gives 0.49, so the weight drops there.
        /// </summary>
        private double Dig(double x, double s)
        {
            if (x < s)
            {
                return x / s;
            }
         
            return (s - 1.0) * (x - 1.0);
        }
    }
  
    /// <summary>
    /// Vector counterpart of the noise oscillator: each of N vectors moves toward random target
    /// vectors built by Pointer, using the same steps of adding, ageing, dropping and pulling.
    /// </summary>
    public class Wandering_Vectors : Heteroptera.Components.Vectors.A_Vectors.Heteroptera_Component
    {
        System.Random _seeder = new System.Random();
        System.Collections.Generic.List<System.Collections.Generic.List<double>> _lifes;
        System.Collections.Generic.List<System.Collections.Generic.List<Rhino.Geometry.Vector3d>> _noiseVectors;
        System.Collections.Generic.List<Rhino.Geometry.Vector3d> _wanders;
        readonly int[] _spds;
        /// <summary>
        /// Mirrors the stored isflat value for the menu check mark and Message; Pointer reads the
        /// stored value directly.
        /// </summary>
        bool isplanar;
        private readonly double _pix = System.Math.PI * 2;

        public Wandering_Vectors() 
          : base("Wandering",
               "Generating multiple live wandering vectors\nRight-click to choose options if needed") { _spds = new[] {-1, 96, 32, 8}; }

        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.wandering;
        public override System.Guid ComponentGuid => new System.Guid("{c9b63451-4aee-457d-b646-dd3e81a884eb}");

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
           base.AppendAdditionalMenuItems(menu);

            Menu_AppendSeparator(menu);
            var cl = Menu_AppendItem(menu,"2D Vetors", Clicx, true, isplanar);
            cl.ToolTipText = "Flatten Vector";
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Self-Engine off", Menu_Clicked, true, GetValue("referenceAll",2) == 0);
            Menu_AppendItem(menu, "Slow (96ms)", Menu_Clicked, true, GetValue("referenceAll", 2) == 1);
            Menu_AppendItem(menu, "Edge (32ms)", Menu_Clicked, true, GetValue("referenceAll", 2) == 2);
            Menu_AppendItem(menu, "Fast (8ms)", Menu_Clicked, true, GetValue("referenceAll", 2) == 3);           
            Menu_AppendSeparator(menu);
        }

        /// <summary>
        /// Toggles flat mode from the stored value, records an undo step, stores the new value
        /// under isflat and shows 2D on the component. Vectors that already exist keep their Z and
        /// only drift toward the plane as new flat targets pull them.
        /// </summary>
        public new void Clicx(object sender, System.EventArgs e)
        {
            RecordUndoEvent("isflat");
            isplanar = !GetValue("isflat", false);
            SetValue("isflat", isplanar);
            Message = isplanar ? "2D" : "";
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {       
            pManager.AddNumberParameter("Likelihood", "L", "Likelihood of events that causes the noise",Grasshopper.Kernel.GH_ParamAccess.item, 0.3);
            pManager.AddIntegerParameter("Steps", "S", "Interval of time for digesting events as a smooth behavior ", Grasshopper.Kernel.GH_ParamAccess.item,40);
            pManager.AddIntegerParameter("Number", "N", "The number of  wandering vectors", Grasshopper.Kernel.GH_ParamAccess.item,10);                 
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {            
            pManager.Register_VectorParam("Vector", "V", "Wandering vector", Grasshopper.Kernel.GH_ParamAccess.list);           
        }
        private void Menu_Clicked(object sender, System.EventArgs e)
        {
            RecordUndoEvent("reference mode");
            switch (sender.ToString())
            {
                case "Slow (96ms)":
                    SetValue("referenceAll", 1);
                    break;
                case "Edge (32ms)":
                    SetValue("referenceAll", 2);
                    break;
                case "Fast (8ms)":
                    SetValue("referenceAll", 3);
                    break;
                case "Self-Engine off":
                    SetValue("referenceAll", 0);
                    break;
            }
            ExpireSolution(true);
        }
        /// <summary>
        /// Restores the flag and the 2D message when the component is read from a file.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            isplanar = GetValue("isflat", false);
            Message = isplanar ? "2D" : "";
            return base.Read(reader);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess da)
        {
            int v = 1;
            da.GetData(2, ref v);
            int d = _spds[GetValue("referenceAll", 2)];
            // Mode 0 leaves clock false, so the -1 interval is never used.
            bool clock = GetValue("referenceAll", 2) > 0;

            int s = 1;
            double l = 0;
            da.GetData(0, ref l);
            da.GetData(1, ref s);
            double likee = 0.3;
            s = s < 1 ? 1 : s;
            double dig = 1.0 / s;
          

            System.Random rint = new System.Random(_seeder.Next());
            System.Random rtime = new System.Random(_seeder.Next() + 1);


            // The same lazy creation as in the noise component: on the first solve the null field
            // throws and the catch block builds the state lists.
            try
            {
                var _ = _noiseVectors.Count;
            }
            catch
            {
                _noiseVectors = new System.Collections.Generic.List<System.Collections.Generic.List<Rhino.Geometry.Vector3d>>();
                _seeder = new System.Random();
                _seeder = new System.Random();
                _wanders = new System.Collections.Generic.List<Rhino.Geometry.Vector3d>();
                _lifes = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();
                rint = new System.Random();
            }
            //Adjusting wandering vectors
            int p = _wanders.Count;
            // New vectors start from a random direction with one random target. Trimming keeps the
            // first v vectors and their state.
            if (p < v)
            {
                for (int i = p; i < v; i++)
                {
                    _wanders.Add(Pointer((rint.NextDouble() * _pix), (rint.NextDouble() * _pix)));
                    _lifes.Add(new System.Collections.Generic.List<double>());
                    _lifes[i].Add(0);
                    _noiseVectors.Add(new System.Collections.Generic.List<Rhino.Geometry.Vector3d>());
                    _noiseVectors[i].Add(Pointer((rint.NextDouble() * _pix), (rint.NextDouble() * _pix)));
                }
            }
            else if (p > v)
            {
                _lifes.RemoveRange(v, p - v);
                _wanders.RemoveRange(v, p - v);
                _noiseVectors.RemoveRange(v, p - v);
            }

            //Begin solution
            rint = new System.Random(_seeder.Next());
            for (int i = 0; i < v; i++)
            {
                if (i == 0 | (_seeder.NextDouble() < l))
                {
                   
                    rtime.Next();
                    rtime.Next();
                    rint.Next();
                }
                
                int p2 = _lifes[i].Count;               
                // Unlike the noise component, the chance of a new target here is drawn from
                // _seeder.
                if (p2 < 2 || (_seeder.NextDouble() < l))
                {
                    _noiseVectors[i].Add(Pointer((rint.NextDouble() * _pix), (rint.NextDouble() * _pix)));
                    _lifes[i].Add(0);
                    p2 = p2 + 1;
                }

                for (int j = 0; j < p2; j++)
                {
                    _lifes[i][j] += dig;
                    if (_lifes[i][j] > 1.0)
                    {
                        _noiseVectors[i].RemoveAt(j);
                        _lifes[i].RemoveAt(j);
                        p2--;
                    }
                }
                var sum =  new Rhino.Geometry.Vector3d(0, 0, 0);
                for (int m = 0; m < p2; m++)
                {
                    // Each vector moves by the weighted sum of its gaps to its targets times dig.
                    // With one target at envelope weight 1 and Steps 40, a vector covers 1/40 of
                    // the gap per solve.
                    sum = (_noiseVectors[i][m] - _wanders[i]) * Dig(_lifes[i][m],likee) + sum;                  
                }

                _wanders[i] += sum * dig;
            }
          
            da.SetDataList(0, _wanders);

            //Scheduling
            if (clock)
            {
                var doc = OnPingDocument();
                if (doc != null)
                {
                    doc.ScheduleSolution(d, ScheduleCallback);
                }
            }
        }

         private void ScheduleCallback(Grasshopper.Kernel.GH_Document document)
        {
            ExpireSolution(false);
        }

      
        /// <summary>
        /// Builds a vector from two angles: (cos a, sin a) in the plane plus sin b as Z, or Z 0 in
        /// flat mode. The result is not unit length; its length ranges from 1 to √2.
        /// </summary>
        private Rhino.Geometry.Vector3d Pointer(double a, double b)
        {
            return new Rhino.Geometry.Vector3d(System.Math.Cos(a),System.Math.Sin(a), GetValue("isflat", false) ? 0 : System.Math.Sin(b));
        }
        /// <summary>
        /// Same envelope as the noise component's Dig: a linear rise toward 1 below age s, then
        /// (s-1)(x-1) falling to 0 at age 1.
        /// </summary>
        private double Dig(double x, double s)
        {
            if (x < s)
            {
                return (x / s);
            }
         
            return ((s - 1.0) * (x - 1.0));
        }
    }
}
