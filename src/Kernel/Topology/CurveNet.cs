/*
 * Cuts a set of curves into pieces between their crossing and end nodes, stores each piece as a
 * graph edge, and joins pieces into closed shapes. The constructor gathers end and
 * self-intersection nodes per curve, then ComputeIntesect adds pairwise crossings, orders each
 * curve's nodes by parameter and cuts pieces into SegmentBank. getRegion walks cycles from the
 * base graph and joins their pieces.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.Collections;
using System.Linq;
using Rhino.Geometry.Intersect;

namespace Heteroptera.Kernel.Topology;

public class CurveNet:GraphNet
{
	public List<Curve> SegmentBank = new List<Curve>();
	private double tol, tol2;
	private List<Segment> CurveSet;
	private HashSet<Tseg> conBank;
	/// <summary>
	/// Equality adds SegmentID to the base comparison, so two edges with the same end ids stay
	/// distinct when they point at different SegmentBank pieces.
	/// </summary>
	private class Tseg:TC
	{
		public Tseg(int ParentID, int segID, int a, int b) : base(-1, a, b)
		{
			SegmentID = segID;
		}
		public override bool Equals(object obj)
		{
			return obj is Tseg T && base.Equals(obj) && T.SegmentID == this.SegmentID;
		}
		public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), SegmentID);
	}
	private class nod:IComparable<nod>
	{
		public int id;
		public double param;
		public nod(int id, double param)
		{
			this.id = id; this.param = param;
		}
		/// <summary>
		/// Comparison uses the curve parameter only, so Sort orders nodes along their curve
		/// whatever their ids.
		/// </summary>
		public int CompareTo(nod other) => param.CompareTo(other.param);
	}
	private nod Node(Point3d p, double t) => new(PointSet.IndexOf(p, tol2), t);
	private nod NodeA(IntersectionEvent a) => Node(a.PointA, a.ParameterA);
	private nod NodeB(IntersectionEvent a) => Node(a.PointB, a.ParameterB);
	private nod NodeAtStart(Curve c) => Node(c.PointAtStart, c.Domain.T0);
	private nod NodeAtEnd(Curve c) => Node(c.PointAtEnd, c.Domain.T1);
	private List<nod> NodeA(CurveIntersections ci) => ci.Select(i => NodeA(i)).ToList();
	private List<nod> NodeSelf(Curve c) => Intersection.CurveSelf(c, tol).SelectMany(i => new List<nod> { NodeA(i), NodeB(i) }).ToList();
	private List<nod> NodeB(CurveIntersections ci) => ci.Select(i => NodeB(i)).ToList();
	private enum SegmentType { Segment, Linear, Periodic };
	private class Segment:List<nod>
	{
		public int id { get; set; }
		public Curve C;
		public SegmentType Class;
		public Segment(Curve c) => C = c;
		public Segment(Curve c, Point3dList P, double tol2)
		{
			C = c;
			Add(new nod(P.IndexOf(c.PointAtStart, tol2), c.Domain.T0));
			Add(new nod(P.IndexOf(c.PointAtEnd, tol2), c.Domain.T1));
		}
	}
	private Segment CurlySegment(Curve c)
	{
		var S = new Segment(c);
		S.AddRange(NodeSelf(c));
		return S;
	}
	public CurveNet(List<Curve> crvs, double tolerance)
	{
		// tol2 is the squared tolerance and is the value passed to every PointSet IndexOf lookup.
		tol = tolerance;  tol2 = tolerance * tolerance;
		conBank = new HashSet<Tseg>();
		PointSet = new Point3dList();
		CurveSet = new List<Segment>();
		foreach (var c in crvs)
		{
			if (c.IsLinear(tol))
				CurveSet.Add(new Segment(c.DuplicateCurve(), PointSet, tol2) { Class = SegmentType.Linear });
			else if (c.IsPeriodic)
			{
				Segment S = CurlySegment(c);
				S.Class = SegmentType.Segment;
				CurveSet.Add(S);
			}
			else
				CurveSet.AddRange(c.DuplicateSegments().Select(i =>
				{
					// A curve that is neither linear nor periodic is split into sub-segments, and
					// each one carries its self-intersection nodes plus its start and end nodes.
					var S = CurlySegment(i);
						S.Add(NodeAtStart(i));
						S.Add(NodeAtEnd(i));
						return S;
				}));
		}
		ComputeIntesect();
	}
	public List<Curve> getRegion() => CycleTopolic(8).SelectMany(Shape).Where(i => i != null).ToList();
	private Curve[] Shape(GraphNet.TCycle r)
	{
		var SEG = r.Chain.Select(i => SegmentBank[i.Tc.SegmentID]);
		try
		{
			var S = Curve.JoinCurves(SEG);
			// When the cycle's first link is not main, the first joined curve is reversed; a join
			// failure yields an empty array instead of throwing.
			if (!r.Chain.First().IsMain)
				S[0].Reverse();
			return S;
		}
		catch(Exception)
		{
			return System.Array.Empty<Curve>();
		}
	}
	void ComputeIntesect()
	{
		SegmentBank = new List<Curve>();
		for (int i = 0; i < CurveSet.Count - 1; i++)
		{
			for (int j = i + 1; j < CurveSet.Count; j++)
			{
				try
				{
					Segment cA = CurveSet[i], cB = CurveSet[j];
					var ssx = Intersection.CurveCurve(cA.C, cB.C, tol, tol);
					// A-side parameters go to cA and B-side ones to cB, so each curve keeps its
					// crossings in its own parameter space; a pair that throws is skipped.
					cA.AddRange(NodeA(ssx)); cB.AddRange(NodeB(ssx));
				}
				catch (Exception) { }
			}
		}
		int x = 0;
		foreach (Segment s in CurveSet)
		{
			s.Sort();
			s.id = x++;
			for (int i = 0; i < s.Count - 1; i++)
			{
				nod pre = s[i], sec = s[i + 1];
				if (pre.id != sec.id)
				{
					// The edge stores SegmentBank.Count, which is the index the piece added next
					// receives.
					Tseg TC = new(s.id, SegmentBank.Count, pre.id, sec.id);
					if (conBank.Add(TC))
					{
						SegmentBank.Add(s.C.ToNurbsCurve(new Interval(pre.param, sec.param)));
						conBank.Add(TC);
					}
				}
			}
			if (s.C.IsPeriodic && s.Count > 0)
			{
				var pre = s.Last(); var sec = s.First();
				Tseg TC = new(s.id, SegmentBank.Count, pre.id, sec.id);
				if (conBank.Add(TC))
				{
					var C1 = s.C.DuplicateCurve();
					// The closing piece wraps through the seam from the last node to the first:
					// with domain [0,10], pre 8 and sec 2, dl is -2 and sediff is 4, so after
					// moving the seam to 8 and restoring the domain the piece spans [0,4].
					var d1 = C1.Domain; var dl = pre.param - d1.Length;
					var sediff = d1.T0 + sec.param - dl;
					C1.ChangeClosedCurveSeam(pre.param);
					C1.Domain = d1;
					SegmentBank.Add(C1.ToNurbsCurve(new Interval(d1.T0, sediff)));
					conBank.Add(TC);
				}
			}
		}
		_EN = conBank.Cast<TC>().ToList();
		Sort();
		_topo = Topology_Edge_Node.C2P(PointSet.Count);
	}
	public Point3dList PointSet { get; }
}
