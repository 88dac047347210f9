// Stand-in for KangarooSolver's goals: a goal holds the start positions of its particles (PPos),
// the solver gives it their indices (PIndex), and each Calculate sets the moves and weights it wants.
using System.Collections.Generic;
using Rhino.Geometry;

namespace KangarooSolver
{
    public class Particle
    {
        public Particle(Point3d position) { Position = position; }
        public Point3d Position { get; set; }
    }

    public abstract class GoalObject
    {
        public Point3d[] PPos;
        public int[] PIndex;
        public Vector3d[] Move;
        public double[] Weighting;

        public abstract void Calculate(List<Particle> p);
    }
}
