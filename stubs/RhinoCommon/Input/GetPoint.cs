// Stand-in for RhinoCommon's command-line input: the user's clicks, options and Enter presses come
// from a queue that the host fills (a point, an option's name, or null for Enter).
using System;
using System.Collections.Generic;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.Commands
{
    public enum Result { Success, Cancel, Nothing, Failure }
}

namespace Rhino.Input
{
    public enum GetResult { NoResult, Cancel, Nothing, Option, Point }

    public static class RhinoGet
    {
        /// <summary>What the user will do next, in order: a Point3d, an option's name, or null (Enter).</summary>
        public static Queue<object> UserInputs { get; } = new Queue<object>();

        public static Commands.Result GetPoint(string prompt, bool acceptNothing, out Point3d point)
        {
            var get = new Custom.GetPoint();
            get.SetCommandPrompt(prompt);
            get.AcceptNothing(acceptNothing);
            var result = get.Get();
            point = result == GetResult.Point ? get.Point() : Point3d.Unset;
            return result == GetResult.Point ? Commands.Result.Success : result == GetResult.Nothing ? Commands.Result.Nothing : Commands.Result.Cancel;
        }
    }
}

namespace Rhino.Input.Custom
{
    public class CommandLineOption
    {
        internal CommandLineOption(string englishName) { EnglishName = englishName; }
        public string EnglishName { get; }
    }

    public class GetPointMouseEventArgs : EventArgs
    {
        internal GetPointMouseEventArgs(Point3d point) { Point = point; }
        public Point3d Point { get; }
    }

    public class GetPointDrawEventArgs : EventArgs
    {
        internal GetPointDrawEventArgs(DisplayPipeline display) { Display = display; }
        public DisplayPipeline Display { get; }
    }

    /// <summary>Asks the user for a point: the mouse moves to it and draws, then it is picked. The prompt and base point only show on screen.</summary>
    public class GetPoint
    {
        private readonly List<string> _options = new List<string>();
        private bool _acceptNothing;
        private Plane _constraint = Plane.Unset;
        private Point3d _point = Point3d.Unset;
        private CommandLineOption _option;

        public event EventHandler<GetPointMouseEventArgs> MouseMove;
        public event EventHandler<GetPointDrawEventArgs> DynamicDraw;

        public void SetCommandPrompt(string prompt) { }
        public void AcceptNothing(bool enable) => _acceptNothing = enable;
        public bool Constrain(Plane plane, bool allowElevator) { _constraint = plane; return plane.IsValid; }
        public void SetBasePoint(Point3d basePoint, bool showDistanceInStatusBar) { }

        public int AddOption(string englishName)
        {
            _options.Add(englishName);
            return _options.Count;
        }

        public Point3d Point() => _point;
        public CommandLineOption Option() => _option;

        public GetResult Get()
        {
            if (RhinoGet.UserInputs.Count == 0) return GetResult.Cancel;
            switch (RhinoGet.UserInputs.Dequeue())
            {
                case null:
                    return _acceptNothing ? GetResult.Nothing : GetResult.Cancel;
                case string name when _options.Contains(name):
                    _option = new CommandLineOption(name);
                    return GetResult.Option;
                case Point3d p:
                    _point = _constraint.IsValid ? _constraint.ClosestPoint(p) : p;
                    MouseMove?.Invoke(this, new GetPointMouseEventArgs(_point));
                    DynamicDraw?.Invoke(this, new GetPointDrawEventArgs(new DisplayPipeline()));
                    return GetResult.Point;
                default:
                    return GetResult.Cancel;
            }
        }
    }
}
