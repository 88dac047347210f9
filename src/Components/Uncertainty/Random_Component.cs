/*
 * Keeps one seeded pseudo-random generator for derived components, with a default seed taken from
 * the component's canvas position, so a component at the same spot reproduces the same sequence.
 * The seed is saved with the document and restored by Read. When no generator exists yet, one is
 * made before solving or when the component is added to a document. Double-click reseeds from the
 * current position. Derived code draws every value through Next and Rnd, which share that
 * generator.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty
{
    public abstract class Random_Component : GH_Component_DoubleClick_Aware
    {
        private int _seed;
        private Random _rnd;

        public Random_Component(string nickname, string description) :
            base(nickname, description)
        {
        }

        public override void OnDoubleClick()
        {
            ReBase();
        }
        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            // Creates the position-based generator only if none exists yet, so the saved seed
            // always matches the generator.
            if (_rnd == null)
            {
                ReBase();
            }
        }
        protected void ReBase()
        {
            var p = Attributes.Pivot;
            // Coordinates are scaled and truncated toward zero before the XOR, e.g. pivot (10, 20)
            // gives 430 ^ 13020 = 13170.
            _seed = (int)(p.X * 43f) ^ (int)(p.Y * 651f);
            _rnd = new Random(_seed);
        }

        protected void RandomizeSeed()
        {
            // Draws the new seed from the current generator, so a chain of reseeds is itself
            // reproducible from the starting seed; needs a generator to exist already.
            _seed = Next();
            _rnd = new Random(_seed);
        }

        protected void ReBase(int seed)
        {
            _seed = seed;
            _rnd = new Random(seed);
        }
        
        protected int Seed => _seed;

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // When the file has no "seed" entry, the position-based seed is used instead.
            if (reader.TryGetInt32("seed", ref _seed))
            {
                _rnd = new Random(_seed);
            }
            else
            {
                ReBase();
            }

            return base.Read(reader);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetInt32("seed", _seed);
            return base.Write(writer);
        }


        public override void AddedToDocument(GH_Document document)
        {
            base.AddedToDocument(document);
            // Runs after Read for loaded documents; a seed restored by Read is kept.
            if (_rnd == null)
            {
                ReBase();
            }
        }

        protected int Next()
        {
            return _rnd.Next();
        }

        protected int Next(int a)
        {
            return _rnd.Next(a);
        }

        protected int Next(int a, int b)
        {
            return _rnd.Next(a, b);
        }

        protected double Rnd()
        {
            return _rnd.NextDouble();
        }

        protected static Vector3d Pointer(double a, double b)
        {
            // Unit direction from azimuth a in the XY plane and elevation b; its length is 1
            // because cos²b(cos²a+sin²a)+sin²b=1, e.g. a=0, b=0 gives (1,0,0).
            return new Vector3d(Math.Cos(a) * Math.Cos(b),
              Math.Sin(a) * Math.Cos(b),
              Math.Sin(b));
        }
    }
}
