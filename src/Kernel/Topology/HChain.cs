/*
 * Holds an ordered path of half-connections that starts at the back node of its first element and
 * keeps its last element as Ahead. Add, Grow, PeekFrom and the + operator (which copies first)
 * extend it, and -- shortens it in place. Nexts and Expansions list the candidate next steps from
 * Ahead. Equality goes by the sorted back nodes, hashed into a cache that Add and -- reset.
 */
using Rhino.Collections;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using static Heteroptera.Kernel.Topology.GraphNet;

namespace Heteroptera.Kernel.Topology
{
    public class HChain
    {
        readonly int Begin;

        private List<HalfCon> _halfChain;

        /// <summary>
        /// Set by -- and cleared by Add, so it tells whether the last change shortened the chain.
        /// </summary>
        public bool Declining;

        public List<int> IndexChain { get; set; } = new List<int>();

        public readonly TContinent DefaultContinet = new TContinent();

        public HChain(HalfCon s)
        {
            if (s == null)
                return;
            Ahead = s;
            _halfChain = new List<HalfCon>();
            Begin = s.BackNode;
            _halfChain.Add(s);
        }

        public HChain(IEnumerable<HalfCon> s)
        {
            if (s == null)
                return;
            _halfChain = s.ToList();
            Ahead = s.Last();
            Begin = s.First().BackNode;
        }

        public HChain(HChain c)
        {
            if (c == null)
                return;
            _halfChain = c._halfChain.ToList();
            Ahead = c.Ahead;
            Begin = c.Begin;
        }

        /// <summary>
        /// Leaves c unchanged: the copy gets its own list of the same HalfCon objects and then adds
        /// h, so a duplicate h yields a copy identical to c.
        /// </summary>
        public static HChain operator +(HChain c, HalfCon h)
        {
            var veg = new HChain(c);
            veg.Add(h);
            return veg;
        }

        public HalfCon Ahead { get; private set; }

        public bool Closed { get { return Ahead.Head == Begin; } }

        public List<int> Cons { get { return _halfChain.Select(i => i.Con).ToList(); } }

        public int Count { get { return _halfChain.Count; } }

        public bool IsEmpty { get { return _halfChain.Count == 0; } }

        public List<HalfCon> Nexts { get { return Ahead.Nexts.Where(i => i.Let).ToList(); } }

        /// <summary>
        /// Drops any step whose head is already a back node, and since Begin is the first back node
        /// this also drops the step that would close the chain.
        /// </summary>
        public List<HalfCon> Expansions { get { return Ahead.Nexts.Where(i => !BackNodes.Contains(i.Head)).ToList(); } }

        public int[] BackNodes { get { return _halfChain.Select(i => i.BackNode).ToArray(); } }

        public int[] Nodes { get { return _halfChain.Select(i => i.BackNode).Concat(new int[] { Ahead.Head }).ToArray(); } }

        public int Pointer { get { return _halfChain.Count - 1; } }

        public bool Add(HalfCon a)
        {
            if (_halfChain.Contains(a))
                return false;
            _halfChain.Add(a);
            Ahead = a;
            Declining = false;
            hash = -1;
            return true;
        }

        public void Clear()
        {
            _halfChain.Clear();
        }

        public Polyline GetPolyline(List<Point3d> p)
        {
            return new Polyline(BackNodes.Select(i => p[i]));
        }

        public HalfCon Grow()
        {
            HalfCon r = Ahead.LeftSide;
            Add(r);
            return r;
        }

        /// <summary>
        /// Mutates the operand and returns it; the chain must not be empty, since Last throws on an
        /// empty list, and Ahead becomes null once the last element is gone.
        /// </summary>
        public static HChain operator --(HChain a)
        {
            var l = a._halfChain.Last();
            a._halfChain.Remove(l);
            a.IndexChain.Remove(l.Index);
            a.Ahead = a.Count == 0 ? null : a._halfChain.Last();
            a.Declining = true;
            a.hash = -1;
            return a;
        }

        /// <summary>
        /// Consumes the first element of k, so k must be non-empty and loses that element even if
        /// Add rejects it as a duplicate.
        /// </summary>
        public HalfCon PeekFrom(List<HalfCon> k)
        {
            HalfCon r = k[0];
            Add(r);
            k.RemoveAt(0);
            return r;
        }

        internal HalfCon PeekNext()
        {
            return PeekFrom(Nexts);
        }

        internal void Release()
        {
            _halfChain.ForEach(i => i.Release());
        }

        public HalfCon[] ToArray()
        {
            return _halfChain.ToArray();
        }

        public List<HalfCon> ToReadyList()
        {
            return _halfChain.Select(i => i.Pair).Where(i => !i.Used).ToList();
        }

        public TCycle ToRegion()
        {
            return new TCycle(_halfChain, DefaultContinet);
        }

        public TCycle ToRegion(TContinent c)
        {
            return new TCycle(_halfChain, c);
        }

        public static TCycle ToRegion(HChain a, TContinent c)
        {
            return new TCycle(a._halfChain, c);
        }

        public override string ToString()
        {
            return string.Join("|", _halfChain.Select(i => i.BackNode));
        }

        public override bool Equals(object obj)
        {
            return obj == null ? false : obj is HChain ? Equals((HChain)obj) : false;
        }

        public bool Equals(HChain a)
        {
            return CHash == a.CHash;
        }

        /// <summary>
        /// -1 marks "not yet computed". Add and -- reset it; Clear does not, so CHash may be stale
        /// after Clear.
        /// </summary>
        private int hash = -1;

        public override int GetHashCode()
        {
            // Sorting makes the hash ignore order, so chains over the same back nodes in any order
            // are Equal; the result is also stored in hash for CHash.
            int[] e = SortedSquence();
            hash = 19;
            for (int i = 0; i < e.Length; i++)
                hash = (hash * (31 ^ i)) + (e[i] * i) ^ e.Sum();
            return hash;
        }

        public int[] SortedSquence()
        {
            var l = _halfChain.Select(i => i.BackNode).ToList();
            l.Sort();
            return l.ToArray();
        }

        public int CHash { get { return (hash == -1) ? GetHashCode() : hash; } }

        public IEnumerable<HalfCon> Get()
        {
            return _halfChain.ToList();
        }
    }
}
