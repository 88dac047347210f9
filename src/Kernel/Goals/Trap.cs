/*
 * Kangaroo goal that pulls the two ends of a line toward each other, with a weight that rises
 * linearly up to Space and then decays as a power of length over Critaria.
 */
using KangarooSolver;
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Heteroptera.Kernel.Goals {
    public class Trap : GoalObject {
        public double Space, Decay, Critaria, Strength;

        public Trap(Line conection, double critaria, double space, double decay, double strength) {
            PPos = new Point3d[2] { conection.From, conection.To };
            Move = new Vector3d[2] { Vector3d.Zero, Vector3d.Zero };
            Strength = strength / 100.0;
            Weighting = new double[2] { 1.0, 1.0 };
            Space = space;
            Decay = decay;
            Critaria = critaria;
        }

        public override void Calculate(List<Particle> p) {
            Vector3d vector = (p[PIndex[1]].Position - p[PIndex[0]].Position) / 2;
            double length = vector.Length;
            // length is half the edge; e.g. Critaria 2, Decay 2 and length 4 give (4/2)^-2 = 0.25
            // before Strength, which is the input divided by 100.
            double w = (length < Space ? length / Space : Math.Pow(length / Critaria, -Decay)) * Strength;
            Weighting[0] = w;
            Weighting[1] = w;

            // Each end moves by half the edge, toward the midpoint.
            Move[0] = vector;
            Move[1] = -vector;
        }
    }
}
