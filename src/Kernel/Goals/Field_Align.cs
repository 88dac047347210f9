using Grasshopper.Kernel.Types;
using KangarooSolver;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Heteroptera.Kernel.Goals {
    /// <summary>
    /// Goal that turns a two-point edge toward the field vector sampled at its midpoint.
    /// </summary>
    public class Field_Align : GoalObject {
        GH_Field Field;
        Action<Vector3d[], Vector3d, Point3d, Point3d> DefMove;
        public double Strength;
        public double COS;

        /// <summary>
        /// get adjust vector to make edge align with v.
        /// </summary>
        /// <param name="source">a list of vector to push points</param>
        /// <param name="v">target vector((strength of v i <> direction of v)</param>
        /// <param name="a">a Point need to be push</param>
        /// <param name="b">a Point need to be push</param>
        public static void Aligner(Vector3d[] source, Vector3d v, Point3d a, Point3d b) {
            var aTOb = b - a;
            // Scales v to half the current edge length, so the edge keeps its length while it
            // turns. A zero field vector divides by zero.
            Vector3d halfTarget = (aTOb.Length / 2 / v.Length) * v;
            var mid = a + (aTOb / 2);
            // Each end moves a tenth of the way toward mid ± halfTarget. Point a goes toward -v
            // and b toward +v.
            source[0] = (((mid - halfTarget) - a)) / 10;
            source[1] = (((mid + halfTarget) - b)) / 10;
        }

        /// <summary>
        /// get adjust vector to make edge align (parallel or antiparallel) with v.
        /// </summary>
        /// <param name="source">a list of vector to push points</param>
        /// <param name="v">target vector (only direction matters)</param>
        /// <param name="a">a Point need to be push</param>
        /// <param name="b">a Point need to be push</param>
        public static void AlignerAxis(Vector3d[] source, Vector3d v, Point3d a, Point3d b) {
            // Reverses v when the edge points against it, so it takes the nearer of the two
            // directions instead of flipping.
            if ((b - a) * v > 0) {
                Aligner(source, v, a, b);
            } else {
                Aligner(source, -v, a, b);
            }
        }

        public Field_Align(GH_Field field, Line L, double strength, bool directional) {
            PPos = new Point3d[2] { L.From, L.To };
            Field = field;
            Move = new Vector3d[2] { Vector3d.Zero, Vector3d.Zero };
            Weighting = new double[2] { strength, strength };
            // Directional keeps orientation along the field, and otherwise either direction is
            // accepted.
            DefMove = directional ? Aligner : AlignerAxis;
        }

        public override void Calculate(List<Particle> p) {
            var a = p[PIndex[0]].Position;
            var b = p[PIndex[1]].Position;
            var mid = (a + b)/2;
            var target = Field.TensorAt(mid);
            DefMove(Move, target, a, b);
        }
    }
}
