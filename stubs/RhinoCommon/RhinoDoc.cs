// Stand-in for the modelling program's document: here only its undo records.
namespace Rhino
{
    public class RhinoDoc
    {
        private uint _undo;

        public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();

        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public double ModelAngleToleranceRadians { get; set; } = System.Math.PI / 180;

        /// <summary>The names of the undo records begun so far.</summary>
        public System.Collections.Generic.List<string> UndoRecords { get; } = new System.Collections.Generic.List<string>();

        public uint BeginUndoRecord(string description)
        {
            UndoRecords.Add(description);
            return ++_undo;
        }

        public bool EndUndoRecord(uint undoRecordSerialNumber) => undoRecordSerialNumber == _undo;
    }
}
