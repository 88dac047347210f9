/*
 * Kangaroo goal that moves one particle each step by the displacement the field's SolveStep
 * returns at its current position, using the factor and differential method fixed at construction.
 */
using Grasshopper.Kernel.Types;
using KangarooSolver;
using Rhino.Geometry;
using System.Collections.Generic;
using System;
using Grasshopper.Kernel;

namespace Heteroptera.Kernel.Goals {
    public class Field_Force : GoalObject {
        Func<Point3d, Vector3d> T;
        public Field_Force(GH_Field field, Point3d P, double factor, GH_DifferentialSolver method, double strength) {
            PPos = new Point3d[1] { P };
            Move = new Vector3d[1] { Vector3d.Zero };
            Weighting = new double[1] { strength };
            T = p => field.SolveStep(p, factor, method);

        }

        public override void Calculate(List<Particle> p) {
            Move[0] = T.Invoke(p[PIndex[0]].Position);
        }
    }
}
