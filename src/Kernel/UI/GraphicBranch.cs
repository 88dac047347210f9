/*
 * Builds a display tree of data-tree paths and draws it radially. GrowTree turns a flat path list
 * into parent and twig links. SolveLeafAngles spreads the leaves over an angular range, and
 * Distribute_Phylogenetic then sets each branch's radial offset and length from its path depth. It
 * also gives each internal branch the mean angle of its twigs. The render methods turn angle and
 * offset into points through GH_GraphicTreeDisplayArgs, so the layout calls have to run before any
 * rendering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;

namespace Heteroptera.Kernel.UI
{
  public class GraphicBranch
  {
    public static float DomainAngleFactor = 0.1f;
    public static float TwigLengthFactor = 0.7f;
    public static float TwigLengthMin = 10.0f;

    /// <summary>
    /// RenderDot recolours this one static brush before each fill, so no brush is made per dot.
    /// </summary>
    static SolidBrush s_solid_brush = new SolidBrush(Color.White);

    #region Branch hierarchy
    public GraphicBranch()
    { m_twigs = new List<GraphicBranch>(); }

    protected GH_Path m_path;
    public GH_Path Path
    {
      get { return m_path; }
      set { m_path = value; }
    }

    protected IList m_data;
    public IList Data
    {
      get { return m_data; }
      set { m_data = value; }
    }
    public bool IsEmpty
    {
      get { return m_data == null || m_data.Count == 0; }
    }
    public int DataCount
    {
      get { return m_data == null ? 0 : m_data.Count; }
    }

    protected float m_offset;
    public float Offset
    {
      get { return m_offset; }
      set { m_offset = value; }
    }

    protected float m_length;
    public float Length
    {
      get { return m_length; }
      set { m_length = value; }
    }

    protected float m_angle;
    public float Angle
    {
      get { return m_angle; }
      set { m_angle = value; }
    }

    protected bool m_selected;
    public bool Selected
    {
      get { return m_selected; }
      set { m_selected = value; }
    }

    public void SelectAll(bool bSelect)
    {
      m_selected = bSelect;
      if (m_twigs == null)
        return;

      for (int i = 0; i < m_twigs.Count; i++)
        m_twigs[i].SelectAll(bSelect);
    }
    /// <summary>
    /// If b_path is an ancestor of this branch's path, the whole subtree is selected. Otherwise
    /// this branch is deselected and the same test runs down each twig.
    /// </summary>
    public void SelectAll(GH_Path b_path)
    {
      int relative = 0;

      if (m_path.IsAncestor(b_path, ref relative) == true)
      {
        SelectAll(true);
        return;
      }
      m_selected = false;

      if (m_twigs == null)
        return;

      for (int i = 0; i < m_twigs.Count; i++)
        m_twigs[i].SelectAll(b_path);
    }


    protected GraphicBranch m_parent;
    public GraphicBranch Parent
    {
      get { return m_parent; }
      set { m_parent = value; }
    }

    protected List<GraphicBranch> m_twigs;
    public List<GraphicBranch> Twigs
    {
      get { return m_twigs; }
      set { m_twigs = value; }
    }

    public bool IsRoot
    {
      get { return m_parent == null; }
    }

    public bool IsTrunk
    {
      // True for a branch whose path has a single index, such as {0}.
      get { return m_path.Length == 1; }
    }

    public bool IsLeaf
    {
      get { return m_twigs == null || m_twigs.Count == 0; }
    }

    /// <summary>
    /// Returns the greatest path length found among the leaves, which is the tree's depth in path
    /// indices.
    /// </summary>
    public int LongestPathLength
    {
      get { int L = 0; FindLongestPath(ref L); return L; }
    }
    private void FindLongestPath(ref int L)
    {
      if (this.IsLeaf)
      {
        L = Math.Max(L, m_path.Length);
        return;
      }
      for (int t = 0; t < m_twigs.Count; t++)
        m_twigs[t].FindLongestPath(ref L);
    }


    /// <summary>
    /// The root takes paths[0], and the caller's list is changed in place. Only paths that can be
    /// reached from paths[0] through direct parent links enter the tree, and any others stay in the
    /// list.
    /// </summary>
    public void GrowTree(List<GH_Path> paths)
    {
      Parent = null;
      Path = null;
      Data = null;

      if (paths == null || paths.Count == 0)
        return;

      GrowTree(paths, 0);
    }
    private void GrowTree(List<GH_Path> paths, int index)
    {
      this.m_path = paths[index];
      // Setting the entry to null stops a later scan from claiming the same path again as a twig
      // somewhere else.
      paths[index] = null;    // Path hunting completed; no more hunting is needed

      this.m_twigs = new List<GraphicBranch>();
      // Each level scans the whole list, so the build grows roughly with the square of the number
      // of paths.
      for (int i = 0; i < paths.Count; i++)
      {
        GH_Path p = paths[i];
        int relative = 0;

        // A gap of exactly 1 accepts direct children only, so a grandchild is attached through its
        // own parent and never skips a level.
        if (p == null || p.IsAncestor(m_path, ref relative) == false || relative != 1)
          continue;

        GraphicBranch twig = new GraphicBranch();
        twig.Parent = this;
        twig.GrowTree(paths, i);
        m_twigs.Add(twig);
      }
      // A leaf keeps null here, which is why IsLeaf and every recursive walk check for null as
      // well as for an empty list.
      if (m_twigs.Count == 0)
        m_twigs = null;
    }

    #endregion




    #region Angle-driven tree layout (leaf primacy)
    /// <summary>
    /// Leaves are collected depth-first and spaced evenly from angle−spread to angle+spread. Spread
    /// is capped at leafCount·angle_per_item: for example, 3 leaves with angle 0, spread 1 and
    /// angle_per_item 0.2 give spread 0.6 and angles −0.6, 0 and 0.6.
    /// </summary>
    public void SolveLeafAngles(float angle, float spread, float angle_per_item, GH_GraphicTreeDisplayArgs args)
    {
      args.maxPathLength = 0;

      List<GraphicBranch> LL = new List<GraphicBranch>(100);
      AppendLeafs(LL);

      switch (LL.Count)
      {
        case 0:
          return;
        // One leaf takes the centre angle directly, which avoids dividing by LL.Count−1 = 0 below.
        case 1:
          LL[0].Angle = angle;
          args.maxPathLength = LL[0].m_path.Length;
          break;
        default:
          spread = Math.Min(spread, LL.Count * angle_per_item);
          float A = angle - spread;
          float B = angle + spread;
          for (int i = 0; i < LL.Count; i++)
          {
            // t runs from 0 for the first leaf to 1 for the last, so the leaf angles rise in
            // depth-first order.
            float t = Convert.ToSingle(i) / (LL.Count - 1);
            float a = A + t * (B - A);

            LL[i].Angle = a;
            args.AdjustMaxPathLength(LL[i].m_path.Length);
          }
          break;
      }

    }
    private void AppendLeafs(List<GraphicBranch> LL)
    {
      if (IsLeaf == true)
      {
        LL.Add(this);
        return;
      }
      for (int i = 0; i < m_twigs.Count; i++)
        m_twigs[i].AppendLeafs(LL);
    }
    #endregion


    #region Distance-driven tree layout (distance phylogeny)


    /// <summary>
    /// Runs children first, so each twig's angle is final before its parent averages them. Leaf
    /// angles must already be set by SolveLeafAngles. Because subtrees are contiguous in
    /// depth-first order, each parent's first twig has its smallest angle and its last twig the
    /// largest.
    /// </summary>
    public void Distribute_Phylogenetic(double max_path_length_inverse)
    {
      if (IsLeaf == true) { 
        Distribute_PhylogeneticOffset(max_path_length_inverse);
          return;
      }

      foreach (GraphicBranch twig in m_twigs)
        twig.Distribute_Phylogenetic(max_path_length_inverse);

      // The root is pinned to the centre with zero length, so the render methods skip it.
      if (IsRoot == true)
      {
        m_angle = 0.0f;
        m_offset = 0.0f;
        m_length = 0.0f;
      }
      else
      {
        float alpha_z = 0.0f;
        for (int i = 0; i < m_twigs.Count; i++)
          alpha_z += m_twigs[i].Angle;
        Angle = alpha_z / m_twigs.Count;

        Distribute_PhylogeneticOffset(max_path_length_inverse);
      }
    }
    private void Distribute_PhylogeneticOffset(double max_path_length_inverse)
    {
      int level = m_path.Length;
      if (level == 0)
      {
        m_offset = 0.0f;
        m_length = 0.0f;
        return;
      }

      // A branch at depth level spans the ring from (level−1)·inv to level·inv. For example, with
      // inv = 0.25, level 2 gives offset 0.25 and length 0.25.
      m_offset = Convert.ToSingle((level - 1) * max_path_length_inverse);
      m_length = Convert.ToSingle(level * max_path_length_inverse) - m_offset;
    }
    #endregion


    
    #region Tree rendering
    /// <summary>
    /// Children are drawn first. Each non-root branch draws a radial segment along its own angle,
    /// and a branch with several twigs also draws an arc at its outer radius joining its first and
    /// last twigs.
    /// </summary>
    public void RenderWires_Schematic(System.Drawing.Graphics G, GH_GraphicTreeDisplayArgs e)
    {
      if (m_twigs != null)
        for (int i = 0; i < m_twigs.Count; i++)
          m_twigs[i].RenderWires_Schematic(G, e);

      // Branches shorter than 0.001 are skipped, because they would draw as nothing.
      if (IsRoot == true || Length < 0.001)
        return;

      PointF A = e.RadialCrd(Angle, Offset);
      PointF B = e.RadialCrd(Angle, Offset + Length);

      Pen pen = new Pen(Color.Black, e.vp.LimitUnit(1.6f, 1.0f, 4.0f));
      pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
      pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;

      if (m_twigs != null)
        if (m_twigs.Count > 1)
        {
          float a0 = GH_GraphicTreeDisplayArgs.RadToDeg(m_twigs[0].Angle);
          float a1 = GH_GraphicTreeDisplayArgs.RadToDeg(m_twigs[m_twigs.Count - 1].Angle);

          
          // The arc is skipped when the twigs span 0.5 degrees or less, where it would barely
          // differ from a point.
          if (Math.Abs(a0 - a1) > 0.5)
          {
            float b0 = GH_GraphicTreeDisplayArgs.RemapDegrees(a0);
            float b1 = GH_GraphicTreeDisplayArgs.RemapDegrees(a1);

            G.DrawArc(pen, e.RadialBox(Offset + Length), b0, b1 - b0);
          }

        }

      G.DrawLine(pen, A, B);
      pen.Dispose();
    }
    /// <summary>
    /// A leaf draws a straight radial segment. An internal branch instead draws one Bezier from its
    /// own start point to each twig's start point, so its own radial length is not drawn.
    /// </summary>
    public void RenderWires_Organic(Graphics G, GH_GraphicTreeDisplayArgs e)
    {
      if (m_twigs != null)
        for (int i = 0; i < m_twigs.Count; i++)
          m_twigs[i].RenderWires_Organic(G, e);

      if (IsRoot == true || Length < 0.001)
        return;

      Pen pen = new Pen(FG_Colour(), e.vp.LimitUnit(1.6f, 1.0f, 4.0f));
      pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
      pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
      pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;

      if (IsLeaf == true)
        G.DrawLine(pen, e.RadialCrd(Angle, Offset), e.RadialCrd(Angle, Offset + Length));
      else
        for (int i = 0; i < m_twigs.Count; i++)
        {
          PointF P0, P1, P2, P3;

          SolveBezier(m_twigs[i], e, out P0, out P1, out P2, out P3);
          G.DrawBezier(pen, P0, P1, P2, P3);
          
        }

      pen.Dispose();
    }
    public void RenderNodes(Graphics G, GH_GraphicTreeDisplayArgs e)
    {
      SortedDictionary<double, bool> R = new SortedDictionary<double, bool>();
      RenderNodes(G, e, R);
    }
    /// <summary>
    /// R records every ring radius already drawn, rounded to 3 decimals, so each ring is drawn once
    /// per RenderNodes call, however many branches share it. Children draw first, so a parent's
    /// dots end up on top.
    /// </summary>
    private void RenderNodes(Graphics G, GH_GraphicTreeDisplayArgs e, SortedDictionary<double, bool> R)
    {
      if (m_twigs != null)
        for (int i = 0; i < m_twigs.Count; i++)
          m_twigs[i].RenderNodes(G, e, R);

      if (IsRoot == true)
        return;

      double key = Math.Round(Offset, 3);
      RenderRailCircle(G, e, key, R);

      float diameter = e.vp.LimitUnit(2.5f, 1.5f, 10.0f);
      PointF A = e.RadialCrd(Angle, Offset);

      // A leaf gets a small solid dot at its start and an outlined dot at its tip. Its tip radius
      // is also registered as a ring. An internal branch gets an outlined dot at its start only.
      if (IsLeaf == true)
      {
        RenderDot(G, A, 0.5f * diameter, FG_Colour());

        key = Math.Round((double)Offset + (double)Length, 3);
        RenderRailCircle(G, e, key, R);

        PointF B = e.RadialCrd(Angle, Offset + Length);
        RenderDot(G, B, 1.0f * diameter, this.FG_Colour());
        RenderDot(G, B, 0.6f * diameter, this.BG_Colour());
      }
      else
      {
        RenderDot(G, A, 1.0f * diameter, this.FG_Colour());
        RenderDot(G, A, 0.6f * diameter, this.BG_Colour());
      }
    }
    public void RenderTags(Graphics G, GH_GraphicTreeDisplayArgs e)
    {
      if (m_twigs != null)
        for (int i = 0; i < m_twigs.Count; i++)
          m_twigs[i].RenderTags(G, e);

      if (IsRoot == true || Length < 0.001)
        return;

      PointF P0, P1, P2, P3;
      // m_parent is never null here, because the root returned above. The tag sits 80% along the
      // parent's curve to this branch.
      m_parent.SolveBezier(this, e, out P0, out P1, out P2, out P3);
      PointF P0_ = e.vp.ProjectPoint(P0);
      PointF P1_ = e.vp.ProjectPoint(P1);
      PointF P2_ = e.vp.ProjectPoint(P2);
      PointF P3_ = e.vp.ProjectPoint(P3);

      Point C = GH_Convert.ToPoint(Grasshopper.GUI.GH_BezierSolver.PointAt(ref P0_, ref P1_, ref P2_, ref P3_, 0.8f));

      // The distance is measured between projected points, and the label is dropped when the curve
      // is shorter than three times the label width.
      double d = Grasshopper.Kernel.Data.GH_GraphicTreeDisplayArgs.Distance(P0_, P3_);
      string stext = m_path.Format("{0}", "⁞");
      SizeF  fsize = G.MeasureString(stext, GH_FontServer.Standard);

      if (d < 3.0 * fsize.Width)
        return;

      RenderTextDot(G, C, stext, GH_FontServer.Standard, fsize, Color.White, Color.Black);
    }

    private void RenderRailCircle(Graphics G, GH_GraphicTreeDisplayArgs e, double key, SortedDictionary<double, bool> D)
    {

      // The key is stored before the zero test below, so radius 0 is marked as handled but never
      // drawn.
      if (D.ContainsKey(key) == true)
        return;
      D.Add(key, true);

      Pen pen = new Pen(Color.FromArgb(50, 0, 0, 0), e.vp.ZoomInverse);
      pen.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
      pen.EndCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;

      if (key < 0.001)
        return;

      RectangleF R = e.RadialBox(Convert.ToSingle(key));
      int D_crop = 20;

      // The sweep of 320° starts at 110°, so a 40° gap remains centred on 90°.
      G.DrawArc(pen, R, 90 + D_crop, 360 - 2 * D_crop);
      pen.Dispose();
    }

    protected void RenderDot(Graphics G, PointF center, float radius, Color colour)
    {
      s_solid_brush.Color = colour;
      G.FillEllipse(s_solid_brush, center.X - radius, center.Y - radius, 2.0f * radius, 2.0f * radius);
    }
    /// <summary>
    /// The wider foreground stroke is drawn first and the narrower background stroke over it. This
    /// leaves a thin outline around a filled capsule, and the text is then centred on pt.
    /// </summary>
    protected void RenderTextDot(Graphics G, Point pt, string text, Font font, SizeF size, Color color_bg, Color color_fg)
    {
      Pen pen_bg = new Pen(color_bg, Convert.ToInt32(size.Height) - 3);
      Pen pen_fg = new Pen(color_fg, Convert.ToInt32(size.Height) - 1);
      pen_bg.StartCap = System.Drawing.Drawing2D.LineCap.Triangle;
      pen_bg.EndCap   = System.Drawing.Drawing2D.LineCap.Triangle;
      pen_fg.StartCap = System.Drawing.Drawing2D.LineCap.Triangle;
      pen_fg.EndCap = System.Drawing.Drawing2D.LineCap.Triangle;

      int w = Convert.ToInt32(0.5f * size.Width) - 3;
      G.DrawLine(pen_fg, pt.X - w, pt.Y - 0.5f, pt.X + w, pt.Y - 0.5f);
      G.DrawLine(pen_bg, pt.X - w, pt.Y - 0.5f, pt.X + w, pt.Y - 0.5f);
      pen_bg.Dispose();
      pen_fg.Dispose();

      SolidBrush txt = new SolidBrush(color_fg);
      int x = Convert.ToInt32(pt.X - 0.5 * size.Width);
      int y = Convert.ToInt32(pt.Y - 0.5 * size.Height);
      G.DrawString(text, font, txt, x, y);
      txt.Dispose();

    }
  
    /// <summary>
    /// The inner control points sit at 55% and 45% of the radial distance between this branch and
    /// the twig. They lie along the parent's angle and the twig's angle, so the curve leaves the
    /// parent and enters the twig radially. For example, d0 = 0.25 and d1 = 0.5 give control radii
    /// 0.3875 and 0.3625.
    /// </summary>
    protected void SolveBezier(GraphicBranch twig, GH_GraphicTreeDisplayArgs e, out PointF P0, out PointF P1, out PointF P2, out PointF P3)
    {
      float a0 = this.Angle;
      float a1 = twig.Angle;
      float d0 = this.Offset;
      float d1 = twig.Offset;


      float d0_ = d0 + 0.55f * (d1 - d0);
      float d1_ = d0 + 0.45f * (d1 - d0);

      P0 = e.RadialCrd(a0, d0);
      P1 = e.RadialCrd(a0, d0_);
      P2 = e.RadialCrd(a1, d1_);
      P3 = e.RadialCrd(a1, d1);
    }
    protected void RenderBranchTag(Graphics G, PointF anchor, Font font, Color color_fg, Color color_bg)
    {
      // The label is the path with ";" between indices, plus an item count that reads "item" for
      // exactly one and "items" otherwise.
      string stags = m_path.Format("{0}", ";");
      if (m_data != null)
        if (m_data.Count != 1)
          stags += Environment.NewLine + string.Format("{0} items", m_data.Count);
        else
          stags += Environment.NewLine + string.Format("{0} item", m_data.Count);

      SizeF size = G.MeasureString(stags, font);

      // The text pen is slightly wider than the box pen, so drawing the box over it leaves an
      // outline. The extra width is divided by the transform scale, which keeps the outline at a
      // fixed screen width.
      Pen pen_txt = new Pen(color_fg, size.Height + 2.0f / G.Transform.Elements[0]);
      Pen pen_box = new Pen(color_bg, size.Height);

      pen_txt.StartCap = System.Drawing.Drawing2D.LineCap.Round;
      pen_txt.EndCap = System.Drawing.Drawing2D.LineCap.Round;
      pen_box.StartCap = System.Drawing.Drawing2D.LineCap.Round;
      pen_box.EndCap = System.Drawing.Drawing2D.LineCap.Round;
      G.DrawLine(pen_txt, anchor.X - 0.4f * size.Width, anchor.Y, anchor.X + 0.4f * size.Width, anchor.Y);
      G.DrawLine(pen_box, anchor.X - 0.4f * size.Width, anchor.Y, anchor.X + 0.4f * size.Width, anchor.Y);
      pen_txt.Dispose();
      pen_box.Dispose();

      G.TextRenderingHint = Grasshopper.GUI.GH_TextRenderingConstants.GH_CrispText;
      G.DrawString(stags, font, new SolidBrush(color_fg), anchor.X - 0.5f * size.Width, anchor.Y - 0.5f * size.Height);
    }
    /// <summary>
    /// Leaves and internal branches take different colours. BG_Colour is the light inner fill of a
    /// dot, and FG_Colour is the dark outline and wire colour.
    /// </summary>
    protected Color BG_Colour()
    {
      if (this.IsLeaf == true)
        return Color.FromArgb(255, 155, 0);
      return Color.FromArgb(155, 255, 50);
    }
    protected Color FG_Colour()
    {
      if (IsLeaf == true)
        return Color.FromArgb(100, 0, 0);
      return Color.FromArgb(0, 50, 0);
    }
    #endregion
  }
}
