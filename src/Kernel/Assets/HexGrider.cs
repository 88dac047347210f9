/*
 * Lays out points in staggered rows, where every odd row is shifted by half the spacing, giving a
 * hexagonal or triangular lattice. The default row gap makes the points equilateral. Grids come as
 * flat lists or as DataTrees with one branch per row. The rectangle overloads size the lattice
 * from a Rectangle3d, centre it in the rectangle's plane and can also return each point's lattice
 * coordinates.
 */
using Rhino.Geometry;
using Grasshopper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Heteroptera.Kernel.Assets;
public static class HexGrider
{
    /// <summary>
    /// sqrt(0.75) ≈ 0.866 is the height of an equilateral triangle with side 1, so with vs =
    /// Balance*size each point is size away from its neighbours in its own row and in the rows next
    /// to it.
    /// </summary>
    public static double Balance = Math.Sqrt(0.75);

    public static List<Point2d> HexGrid(int X, int Y, double size) => HexGrid(X, Y, size, Balance*size);

    /// <summary>
    /// For size 2, row 0 has x = 0, 2, 4 … and row 1 has x = 1, 3, 5 … at y = vs.
    /// </summary>
    public static List<Point2d> HexGrid(int X, int Y, double size, double vs)
    {
        List<Point2d> O = new();
        var vertSpacing = vs;
        for (int y = 0; y < Y; y++)
        {
            var xoffset = y % 2 == 0 ? 0 : size / 2.0;
            var yposition = y*vertSpacing;
            for (int x = 0; x < X; x++)
                        {
                            var xposition = x * size + xoffset;
                            O.Add(new Point2d(xposition,yposition));
                        }
        }
        return O;
    }

    /// <summary>
    /// Same layout, but each row becomes its own branch at prepath with the row index appended, so
    /// branch order follows row order.
    /// </summary>
    public static DataTree<Point2d> HexGrid(int X, int Y, double size, double vs, Grasshopper.Kernel.Data.GH_Path prepath)
    {
        DataTree<Point2d> O = new();
        var vertSpacing = vs;
        for (int y = 0; y < Y; y++)
        {
            var xoffset = y % 2 == 0 ? 0 : size / 2.0;
            var yposition = y*vertSpacing;
            List<Point2d> R = new();
            for (int x = 0; x < X; x++)
                        {
                            var xposition = x * size + xoffset;
                            R.Add(new Point2d(xposition,yposition));
                        }
            O.AddRange(R,prepath.AppendElement(y));
        }
        return O;
    }

    
    public static DataTree<Point2d> HexGrid(int X, int Y, double size, Grasshopper.Kernel.Data.GH_Path prepath) => HexGrid(X, Y, size, HexGrider.Balance*size, prepath);

    public static DataTree<Point3d> HexGrid(
        Rectangle3d r, double s,
        Grasshopper.Kernel.Data.GH_Path prepath,
        out DataTree<double> u, out DataTree<double> v) => HexGrid(r,s,Balance*s,prepath,out u,out v);

    /// <summary>
    /// The counts are rounded, so the lattice can overhang or fall short of the edges, and the
    /// offsets centre it. The x span is (xcount - 0.5)*s because odd rows add s/2: a width of 10
    /// with s = 2 gives 5 columns, a span of 9 and a margin of 0.5 on each side. The y span is
    /// (ycount - 1)*vs.
    /// </summary>
    public static DataTree<Point3d> HexGrid(
        Rectangle3d r, double s, double vs,
        Grasshopper.Kernel.Data.GH_Path prepath,
        out DataTree<double> u, out DataTree<double> v)
    {
        Plane P = r.Plane;
        var xcount = (int) Math.Round(r.Width/s);
        var ycount = (int) Math.Round(r.Height/vs);
        var tgrid = HexGrid(xcount, ycount, s, vs, prepath);
        var xmin = r.X.Min + (r.Width - (xcount -.5)*s)/2;
        var ymin = r.Y.Min + (r.Height - (ycount -1)*vs)/2;
        DataTree<Point3d> O = new ();
        u = new ();
        v = new ();
        // u and v are the uncentred coordinates divided by the spacing: u includes the 0.5 shift
        // on odd rows, and v is the row number, so the second point of row 1 gives u = 1.5 and v =
        // 1.
        foreach (var i in tgrid.Paths)
        {
            var grid = tgrid.Branch(i);
            O.AddRange(
            grid.Select(i=>P.PointAt(i.X + xmin,i.Y + ymin)),
            i
        );
            u.AddRange(
                grid.Select(i=>i.X/s),
                i
            );
            v.AddRange(
                grid.Select(i=>i.Y/vs),
                i
            );
        }
        return O;
    }

    /// <summary>
    /// Uses the same counts and centring as the tree overload, but returns a flat list and no u or
    /// v.
    /// </summary>
    public static List<Point3d> HexGrid(Rectangle3d r, double s, double vs)
    {
        Plane P = r.Plane;
        var xcount = (int) Math.Round(r.Width/s);
        var ycount = (int) Math.Round(r.Height/vs);
        var grid = HexGrid(xcount, ycount, s, vs);
        var xmin = r.X.Min + (r.Width - (xcount -.5)*s)/2;
        var ymin = r.Y.Min + (r.Height - (ycount -1)*vs)/2;
        return grid.Select(i=>P.PointAt(i.X + xmin,i.Y + ymin)).ToList();
    }

    public static List<Point3d> HexGrid(Rectangle3d r, double s) => HexGrid(r, s, Balance*s);
}
