/*
 * Kangaroo goal objects that act on points. Angle steers a two-point edge toward a fixed angle
 * from an axis and splits the correction equally and oppositely between the two ends. Errection
 * pulls each interior point of a chain toward a spot on the segment between its neighbors, and the
 * chain's end points move opposite to their neighbors. Field_Constrain sets up the same chain
 * arrays and weights.
 */
using Rhino.Geometry;

using KangarooSolver;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Heteroptera.Kernel.Goals {
    public class Angle : GoalObject {
        public double TargetAngle;
        public double Offset;
        public double Strength;

        public double COS;

        public Vector3d AxisVector;

        public enum Dmode {
            OnAxis,
            SemiAxis,
            Perp,
            SemiPlane,
            OnPlane
        };

        /// <summary>
        /// Rotating the unit axis about axis × current by TargetAngle turns it toward current,
        /// giving the unit direction at TargetAngle from the axis, in the plane of the axis and the
        /// edge.
        /// </summary>
        Vector3d calcuTargetVector(Vector3d current, out Vector3d norm) {
            norm = Vector3d.CrossProduct(AxisVector, current);
            norm.Unitize();
            var target = AxisVector;
            target.Rotate(TargetAngle, norm);
            return target;
        }

        public Angle(double offset, Line L, Vector3d axisVector, double targetAngle, double strength) {
            PPos = new Point3d[2] { L.From, L.To };
            AxisVector = axisVector;
            AxisVector.Unitize();
            TargetAngle = targetAngle;
            // The move size uses Strength capped at 1, while Weighting keeps the uncapped value.
            Strength = Math.Min(strength, 1.0);
            Move = new Vector3d[2] { Vector3d.Zero, Vector3d.Zero };
            Weighting = new double[2] { strength, strength };
            COS = Math.Cos(targetAngle);
            Offset = offset;
        }

        /// <summary>
        /// Holds cot(angle), 0 and -tan(angle); e.g. angle π/4 gives 1, 0, -1.
        /// </summary>
        static double[] getOfssetChain(double angle) {
            return new double[] {
                Math.Tan(Math.PI / 2 - angle),
                0.0,
                -Math.Tan(angle)
            };
        }

        /// <summary>
        /// verticalToHorizontal is doubled before the chain is sampled, and the sampled value
        /// becomes Offset.
        /// </summary>
        public Angle(Line L, Vector3d axisVector, double targetAngle, double strength, double verticalToHorizontal) : 
            this(new Interpolator(getOfssetChain(targetAngle))
                .InterpolateLinear(verticalToHorizontal * 2), L, axisVector, targetAngle, strength) {
        }

        public override void Calculate(List<Particle> p) {
            Vector3d deltaZ = p[PIndex[1]].Position - p[PIndex[0]].Position;
            Vector3d unitZ = deltaZ / deltaZ.Length;

            var N = calcuTargetVector(deltaZ, out Vector3d norm);
            var dot = N * unitZ;

            // mind is the sine of the angle between the edge and the target direction; flip is +1
            // when the edge lies farther from the axis than the target angle, and -1 otherwise.
            double mind = ((dot * N) - unitZ).Length;
            int flip = COS > unitZ * AxisVector ? 1: -1;
            double addLength = mind * Offset * flip;

            // The target is the edge's projection on N, lengthened by addLength × edge length; the
            // gap to it is scaled by Strength and halved per end. With Offset 0 and Strength 1,
            // the edge becomes exactly its projection on N.
            Vector3d adjustment = (((dot + addLength) * deltaZ.Length) * N - deltaZ) / 2 * Strength;

            Move[0] = -adjustment;
            Move[1] = adjustment;
        }
    }

    public class Errection : GoalObject {
        double[] tends;
        public Errection(IEnumerable<Point3d> nodes, double strength, double relax) {
            PPos = nodes.ToArray();
            int count = nodes.Count();
            Move = new Vector3d[count];
            Weighting = new double[count];
            double[] distances = new double[count - 1];
            for (int i = 0; i < count - 1; i++) {
                distances[i] = PPos[i].DistanceTo(PPos[i + 1]);
            }
            tends = new double[count];
            if (relax > 1.0) relax = 1.0;
            if (relax < 0.0) relax = 0.0;
            // tends[j] is the initial fraction along the neighbor segment where point j sits,
            // blended toward the midpoint by relax; e.g. spacings 1 and 3 give 0.25, and relax 0.5
            // makes it 0.375.
            for (int j = 1; j < count - 1; j++) {
                var past = distances[j - 1];
                var next = distances[j];
                var curr = past / (past + next);
                tends[j] = curr + (0.5 - curr) * relax;
            }
            for (int i = 0; i < count; i++) Weighting[i] = strength;
        }
        public override void Calculate(List<Particle> p) {
            var projections = PIndex.Select(i => p[i].Position).ToList();
            for (int i = 1; i < projections.Count - 1; i++) {
                var a = projections[i - 1];
                var b = projections[i + 1];
                var c = a + (b - a) * tends[i];
                // Each interior point moves a tenth of the way to its target per step.
                Move[i] = (c - projections[i]) / 10;
            }
            // End points have no target of their own and move opposite to their neighbors.
            Move[0] = -Move[1];
            Move[projections.Count - 1] = -Move[projections.Count - 2];
        }
    }

    public class Field_Constrain : GoalObject {
        public Field_Constrain(IEnumerable<Point3d> nodes, double strength, double relax) {
            PPos = nodes.ToArray();
            int count = nodes.Count();
            Move = new Vector3d[count];
            Weighting = new double[count];
            double[] distances = new double[count - 1];
            for (int i = 0; i < count - 1; i++) {
                distances[i] = PPos[i].DistanceTo(PPos[i + 1]);
            }
            if (relax > 1.0) relax = 1.0;
            if (relax < 0.0) relax = 0.0;
            for (int i = 0; i < count; i++) Weighting[i] = strength;
        }
        public override void Calculate(List<Particle> p) {
            var projections = PIndex.Select(i => p[i].Position).ToList();
            Move[0] = -Move[1];
            Move[projections.Count - 1] = -Move[projections.Count - 2];
        }
    }
}
