/*
 * Draws and drives a custom canvas panel for Param_ItemPick that lays out the owner's branches as
 * side-by-side columns of toggle rows under a title bar. Layout turns Owner.structure and
 * Owner.Items into cached header and row rectangles, plus scrollbar rectangles when the longest
 * branch has more rows than _maxVisible. Render paints only from those caches. RespondToMouseDown
 * changes the shared scroll offset and then expires the layout, or sends a clicked row's flat item
 * index to the owner as Hot and expires its solution. One scroll offset applies to every column at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Heteroptera.Components.Utilities.AU;
using System.Drawing.Drawing2D;

namespace Heteroptera.Kernel.UI
{

    internal class att_ParamPick(Param_ItemPick owner) : GH_Attributes<Param_ItemPick>(owner)
    {
        /// <summary>
        /// Header label and its rectangle for one branch, built by Layout and drawn above that
        /// column.
        /// </summary>
        private class DrawingBranch(RectangleF rect, string text)
        {
            public readonly RectangleF Rect = rect;
            public readonly string Text = text;
        }

        /// <summary>
        /// Index is the item's position in the flat Owner.Items list, not its row within the
        /// branch. Checked is a copy of item.Selected taken at layout time.
        /// </summary>
        private class DrawingNode(RectangleF rect, string text, int index, bool @checked)
        {
            public readonly bool Checked = @checked;
            public readonly RectangleF Rect = rect;
            public readonly string Text = text;
            public readonly int Index = index;
        }

        // --- Constants ---
        private const float ItemHeight = 22.0F;
        private const float ItemSpacing = 4.0F;
        private const float BranchSpacing = 15.0F;
        private const float Padding = 12.0F;
        /// <summary>
        /// Also serves as the corner radius of the panel and title, and as the inset of each header
        /// underline.
        /// </summary>
        private const float ScrollBarWidth = 10.0F;

        /// <summary>
        /// Row index of the first visible item in every branch, kept between 0 and _maxK -
        /// _maxVisible.
        /// </summary>
        private int _scrollOffset;
        /// <summary>
        /// Row count of the longest branch from the last Layout. The mouse handling clamps the
        /// offset against this value.
        /// </summary>
        private int _maxK = 0;

        // --- Colors ---
        private static readonly Color BgColor = Color.FromArgb(250, 250, 250);
        private static readonly Color TitleBgColor = Color.FromArgb(235, 235, 235);
        private static readonly Color TitleTextColor = Color.FromArgb(40, 40, 40);
        private static readonly Color AccentColor = Color.FromArgb(41, 128, 185); // Blue-ish
        private static readonly Color ItemHoverBgColor = Color.FromArgb(240, 245, 250);

        // --- Cache ---
        private readonly StringFormat _centerFormat = new()
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center
        };

        private readonly StringFormat _leftFormat = new()
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Center
        };

        /// <summary>
        /// Rebuilt from scratch on each Layout and read by Render and by the hit-test in
        /// RespondToMouseDown.
        /// </summary>
        private readonly List<DrawingNode> _nodes = [];
        private readonly List<DrawingBranch> _branches = [];

        // State
        private int _maxVisible = 20;
        /// <summary>
        /// These stay Empty when no scrolling is needed, and both Render and the mouse handling
        /// test IsEmpty to skip the scrollbar.
        /// </summary>
        private RectangleF _scrollBarTrack = RectangleF.Empty;
        private RectangleF _scrollBarThumb = RectangleF.Empty;
        private RectangleF _scrollUpBtn = RectangleF.Empty;
        private RectangleF _scrollDnBtn = RectangleF.Empty;

        /// <summary>
        /// Works column by column. A first pass sizes the column from its visible items, a second
        /// pass places the header and rows, and then the panel bounds and scrollbar are derived
        /// from the running x cursor and the tallest column.
        /// </summary>
        protected override void Layout()
        {
            // 1. Calculate Layout
            _nodes.Clear();
            _branches.Clear();
            // With no items at all, the caches stay empty and the panel becomes a fixed 150 by 40
            // box that spans Pivot.Y - 20 to Pivot.Y + 20.
            if (Owner.structure.Sum(i => i.Count) == 0) //if total number is 0 then we got to return
            {
                Bounds = new RectangleF(Pivot.X, Pivot.Y - 20, 150, 40);
                return;
            }

            _maxK = Owner.structure.Count > 0 ? Owner.structure.Max(b => b.Count) : 0;
            // For example, branches of 25 and 8 items with _maxVisible at 20 turn scrolling on
            // with an offset range of 0 to 5.
            bool needsScroll = _maxK > _maxVisible;

            // Clamp ScrollOffset
            if (_scrollOffset > _maxK - _maxVisible) _scrollOffset = Math.Max(0, _maxK - _maxVisible);
            // An offset of 9 with _maxK at 25 is clamped to 5. If _maxK drops to 15, Math.Max
            // gives 0.
            if (_scrollOffset < 0) _scrollOffset = 0;

            float x = Pivot.X + Padding;
            // Matches the 28-unit title band that Render draws. Each header rectangle sits 24
            // above startY.
            float titleHeight = 28.0F;
            float startY = Pivot.Y + Padding + titleHeight;
            float maxHeight = startY;
            int globalIndex = 0;

            for (int i = 0; i < Owner.structure.Count; i++)
            {
                var branch = Owner.structure[i];
                int count = branch.Count;

                // The column width is the larger of the header text plus 20 and the widest visible
                // item text plus 45. Because only visible rows count, a column can change width
                // while scrolling.
                float branchW = GH_FontServer.MeasureString(branch.Name, GH_FontServer.Standard).Width + 20;

                // Visible range logic
                int start = needsScroll ? _scrollOffset : 0;
                // With offset 5 and _maxVisible 20, a branch of 8 shows rows 5 to 7, while a
                // branch of 3 has start beyond its count and shows no rows.
                int end = Math.Min(count, start + _maxVisible);

                // A copy is used so that the placing pass below starts again at this branch's
                // first item.
                int tempIndex = globalIndex;
                for (int k = 0; k < count; k++)
                {
                    // Owner.Items must be flat in branch order and hold at least as many entries
                    // as the branch counts add up to.
                    var item = Owner.Items[tempIndex];
                    if (k >= start && k < end)
                    {
                        float w = GH_FontServer.MeasureString(item.Name, GH_FontServer.Standard).Width + 45;
                        if (w > branchW) branchW = w;
                    }
                    tempIndex++;
                }

                float iy = startY;

                // Draw Header
                _branches.Add(new DrawingBranch(new RectangleF(x, startY - 24, branchW, 20), branch.Name));

                // globalIndex advances for hidden rows too, so each node's Index stays aligned
                // with Owner.Items.
                for (int k = 0; k < count; k++)
                {
                    var item = Owner.Items[globalIndex];
                    if (k >= start && k < end)
                    {
                        var r = new RectangleF(x, iy, branchW, ItemHeight);
                        _nodes.Add(new DrawingNode(r, item.Name, globalIndex, item.Selected));
                        iy += ItemHeight + ItemSpacing;
                    }
                    globalIndex++;
                }

                if (iy > maxHeight) maxHeight = iy;
                x += branchW + BranchSpacing;
            }

            // This removes the spacing added after the last column and adds the right padding. One
            // column 100 wide gives 12 + 100 + 12 = 124.
            float totalW = x - Pivot.X + Padding - BranchSpacing;
            // Room for the scrollbar: 10 of width, 12 of padding and 10 more.
            if (needsScroll) totalW += ScrollBarWidth + Padding + 10;

            Bounds = new RectangleF(Pivot.X, Pivot.Y, totalW, maxHeight - Pivot.Y + Padding);

            // 2. Scrollbar Layout
            if (needsScroll)
            {
                // The bar sits Padding inside the right edge and runs from the first row to the
                // bottom of the tallest column.
                float barX = Bounds.Right - ScrollBarWidth - Padding;
                float barY = startY;
                float barH = maxHeight - startY;

                // The arrow buttons are 10 by 10 squares at the top and bottom ends of the bar
                // area.
                _scrollUpBtn = new RectangleF(barX, barY, ScrollBarWidth, ScrollBarWidth);
                _scrollDnBtn = new RectangleF(barX, barY + barH - ScrollBarWidth, ScrollBarWidth, ScrollBarWidth);

                barY += Padding; // Reset back to have padding at the bottom
                // Together with the shift above, the track spans from 12 below the top to 12 above
                // the bottom, clear of the 10-unit buttons.
                barH -= 24;

                _scrollBarTrack = new RectangleF(barX, barY, ScrollBarWidth, barH);

                // With _maxVisible at 20 and _maxK at 25, the ratio is 0.8, so a 200-unit track
                // gets a 160-unit thumb. Offset 5 gives scrollRatio 1 and puts the thumb at the
                // bottom. The divisor is positive because this branch only runs when _maxK exceeds
                // _maxVisible.
                float ratio = (float)_maxVisible / _maxK;
                float thumbH = Math.Max(20, barH * ratio);
                float scrollRatio = (float)_scrollOffset / (_maxK - _maxVisible);
                float thumbY = barY + (barH - thumbH) * scrollRatio;
                _scrollBarThumb = new RectangleF(barX, thumbY, ScrollBarWidth, thumbH);
            }
            else
            {
                _scrollBarTrack = RectangleF.Empty;
                _scrollBarThumb = RectangleF.Empty;
                _scrollUpBtn = RectangleF.Empty;
                _scrollDnBtn = RectangleF.Empty;
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // The wires channel draws only the incoming wires, and every channel other than
            // Objects is ignored.
            if (channel == GH_CanvasChannel.Wires)
            {
                RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
                return;
            }
            if (channel != GH_CanvasChannel.Objects) return;

            // 1. Capsule for Grips (Standard GH) - Disable 9patch
            var capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Transparent, 5, 5);
            // The transparent capsule supplies the standard grips and the selected and locked look
            // beneath the custom drawing.
            capsule.AddInputGrip(Owner.Attributes.InputGrip);
            capsule.AddOutputGrip(Owner.Attributes.OutputGrip);
            capsule.Render(graphics, Selected, Owner.Locked, false);
            capsule.Dispose();

            // Below zoom 0.3 only the capsule is drawn.
            if (canvas.Viewport.Zoom < 0.3f) return;

            // High Quality Mode for drawing custom  UI
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // 2. Custom Background (Shadow + Rounded Rect)
            {
                const int shadowStrength = 30;
                using var shadow = new SolidBrush(Color.FromArgb(shadowStrength, 0, 0, 0));
                var shadowRect = new RectangleF(Bounds.X + 3, Bounds.Y + 5, Bounds.Width, Bounds.Height);
                // The shadow is the same rounded shape shifted 3 right and 5 down, at low alpha.
                var shadowPath = GetRoundedRect(shadowRect, ScrollBarWidth);
                graphics.FillPath(shadow, shadowPath);
                shadowPath.Dispose();
            }

            var bgPath = GetRoundedRect(Bounds, ScrollBarWidth);
            using (var brush = new SolidBrush(BgColor))
            {
                graphics.FillPath(brush, bgPath);
            }
            using (var pen = new Pen(Color.FromArgb(200, 200, 200), 1))
            {
                graphics.DrawPath(pen, bgPath);
            }
            bgPath.Dispose();

            // This checks the branch count, while Layout checks the item total. Branches that hold
            // no items get the title but no empty text.
            if (Owner.structure.Count == 0)
            {
                // Draw "Empty" state
                graphics.DrawString("Item Picker (Empty)", GH_FontServer.StandardAdjusted, Brushes.Gray, Bounds, _centerFormat);
                return;
            }

            // 3. Title
            var titleRect = new RectangleF(Bounds.X, Bounds.Y, Bounds.Width, 28);
            var titlePath = GetTopRoundedRect(titleRect, ScrollBarWidth);
            using (var brush = new SolidBrush(TitleBgColor))
            {
                graphics.FillPath(brush, titlePath);
            }
            titlePath.Dispose();

            graphics.DrawString(Owner.Title, GH_FontServer.Standard, new SolidBrush(TitleTextColor), titleRect, _centerFormat);
            graphics.DrawLine(Pens.LightGray, Bounds.X, Bounds.Y + 28, Bounds.Right, Bounds.Y + 28);

            // 4. Headers
            foreach (var lbl in _branches)
            {
                graphics.DrawString(lbl.Text, GH_FontServer.Standard, Brushes.DimGray, lbl.Rect, _centerFormat);
                // The underline is inset 10 from each side of the header.
                graphics.DrawLine(Pens.Gainsboro, lbl.Rect.X + ScrollBarWidth, lbl.Rect.Bottom, lbl.Rect.Right - ScrollBarWidth, lbl.Rect.Bottom);
            }

            // 5. Nodes (The Toggle Switches)
            foreach (var node in _nodes)
            {
                var r = node.Rect;
                var path = GetRoundedRect(r, 5);

                // Row Background/Border
                if (node.Checked)
                {
                    using (var brush = new SolidBrush(Color.FromArgb(30, AccentColor))) graphics.FillPath(brush, path);
                    using (var pen = new Pen(Color.FromArgb(120, AccentColor), 1)) graphics.DrawPath(pen, path);
                }
                else
                {
                    using (var brush = new SolidBrush(Color.White)) graphics.FillPath(brush, path);
                    using (var pen = new Pen(Color.FromArgb(220, 220, 220), 1)) graphics.DrawPath(pen, path);
                }
                path.Dispose();

                // Draw Toggle Switch (Left aligned)
                // Track
                const float toggleW = 20;
                // The track is 20 by 12. The 10-unit white knob sits 1 inside its right end when
                // checked and its left end otherwise.
                const float toggleH = Padding;
                // Centred in a 22-high row: (22 - 12) / 2 = 5.
                var toggleRect = new RectangleF(r.X + 8, r.Y + (r.Height - toggleH) / 2, toggleW, toggleH);
                var tPath = GetRoundedRect(toggleRect, toggleH / 2);

                if (node.Checked)
                {
                    using (var b = new SolidBrush(AccentColor)) graphics.FillPath(b, tPath);
                    // Knob (Right)
                    var knobRect = new RectangleF(toggleRect.Right - toggleH + 1, toggleRect.Y + 1, toggleH - 2, toggleH - 2);
                    graphics.FillEllipse(Brushes.White, knobRect);
                }
                else
                {
                    using (var b = new SolidBrush(Color.FromArgb(210, 210, 210))) graphics.FillPath(b, tPath);
                    // Knob (Left)
                    var knobRect = new RectangleF(toggleRect.X + 1, toggleRect.Y + 1, toggleH - 2, toggleH - 2);
                    graphics.FillEllipse(Brushes.White, knobRect);
                }
                tPath.Dispose();

                // Text
                var textRect = new RectangleF(r.X + 34, r.Y, r.Width - 36, r.Height);
                var textBrush = node.Checked ? Brushes.Black : Brushes.DarkGray;
                graphics.DrawString(node.Text, GH_FontServer.Standard, textBrush, textRect, _leftFormat);
            }

            // 6. Scrollbar
            if (!_scrollBarTrack.IsEmpty)
            {
                // Track
                var trackPath = GetRoundedRect(_scrollBarTrack, ScrollBarWidth / 2);
                using (var b = new SolidBrush(Color.FromArgb(235, 235, 235))) graphics.FillPath(b, trackPath);
                trackPath.Dispose();

                // Thumb
                var thumbPath = GetRoundedRect(_scrollBarThumb, ScrollBarWidth / 2);
                using (var b = new SolidBrush(Color.FromArgb(170, 170, 170))) graphics.FillPath(b, thumbPath);
                thumbPath.Dispose();

                // Buttons

                // Up Arrow
                float cx = _scrollUpBtn.X + _scrollUpBtn.Width / 2;
                float cy = _scrollUpBtn.Y + _scrollUpBtn.Height / 2;
                // The up arrow is a 6-wide triangle pointing up, centred in its button, and the
                // down arrow below is its mirror.
                graphics.FillPolygon(Brushes.Gray, [new PointF(cx - 3, cy + 2), new PointF(cx + 3, cy + 2), new PointF(cx, cy - 3)]);

                // Down Arrow
                cx = _scrollDnBtn.X + _scrollDnBtn.Width / 2;
                cy = _scrollDnBtn.Y + _scrollDnBtn.Height / 2;
                graphics.FillPolygon(Brushes.Gray, [new PointF(cx - 3, cy - 2), new PointF(cx + 3, cy - 2), new PointF(cx, cy + 3)]);
            }
        }

        // --- Helper for Rounded Rect ---
        private GraphicsPath GetRoundedRect(RectangleF rect, float radius)
        {
            // Traces four arcs of diameter 2 * radius clockwise from the top-left corner. A radius
            // of zero or less gives a plain rectangle.
            float d = radius * 2.0F;
            var ds = new SizeF(d, d);
            var arc = new RectangleF(rect.Location, ds);
            var path = new GraphicsPath();

            if (radius <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }

            // Top Left
            path.AddArc(arc, 180, 90);
            // Top Right
            arc.X = rect.Right - d;
            path.AddArc(arc, 270, 90);
            // Bottom Right
            arc.Y = rect.Bottom - d;
            path.AddArc(arc, 0, 90);
            // Bottom Left
            arc.X = rect.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Only the top corners are rounded, and the bottom edge is a straight line so the title
        /// meets the panel body flush.
        /// </summary>
        private GraphicsPath GetTopRoundedRect(RectangleF rect, float radius)
        {
            float d = radius * 2.0F;
            var ds = new SizeF(d, d);
            var arc = new RectangleF(rect.Location, ds);
            var path = new GraphicsPath();

            if (radius <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }
            // Top Left
            path.AddArc(arc, 180, 90);
            // Top Right
            arc.X = rect.Right - d;
            path.AddArc(arc, 270, 90);
            // Bottom Right-Left
            path.AddLine(rect.Right, rect.Bottom, rect.Left, rect.Bottom);

            path.CloseFigure();
            return path;
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Clicks below zoom 0.5 go to the base handler even though the panel is drawn from
            // zoom 0.3. The checks run in order: up button, down button, track, then rows.
            if (sender.Viewport.Zoom < 0.5 || e.Button != MouseButtons.Left)
                return base.RespondToMouseDown(sender, e);

            // Steps up three rows and stops at 0.
            if (!_scrollUpBtn.IsEmpty && _scrollUpBtn.Contains(e.CanvasLocation) && _scrollOffset > 0)
            {
                _scrollOffset -= 3; if (_scrollOffset < 0) _scrollOffset = 0;
                // Expiring the layout makes the next Layout rebuild the visible rows for the new
                // offset before the refresh repaints.
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }
            // Steps down three rows, capped at _maxK - _maxVisible.
            if (!_scrollDnBtn.IsEmpty && _scrollDnBtn.Contains(e.CanvasLocation) && _scrollOffset < _maxK - _maxVisible)
            {
                _scrollOffset += 3; if (_scrollOffset > _maxK - _maxVisible) _scrollOffset = _maxK - _maxVisible;
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

            if (!_scrollBarTrack.IsEmpty && _scrollBarTrack.Contains(e.CanvasLocation))
            {
                // Jumps so the clicked point sits near the middle of the window. A click halfway
                // down with _maxK at 25 gives 12 - 10 = 2.
                float rel = (e.CanvasLocation.Y - _scrollBarTrack.Y) / _scrollBarTrack.Height;
                _scrollOffset = (int)(rel * _maxK) - (_maxVisible / 2);
                if (_scrollOffset < 0) _scrollOffset = 0;
                if (_scrollOffset > _maxK - _maxVisible) _scrollOffset = _maxK - _maxVisible;
                ExpireLayout();
                sender.Refresh();
                return GH_ObjectResponse.Handled;
            }

                        // Only visible rows are in _nodes, so scrolled-out items can't be hit.
                        var hit = _nodes.FindIndex(i => i.Rect.Contains(e.CanvasLocation));
            if (hit >= 0) {
                // The owner receives the flat item index. The row's drawn state comes from
                // item.Selected at the next Layout.
                Owner.Hot = _nodes[hit].Index;
                Owner.ExpireSolution(recompute: true);
                return GH_ObjectResponse.Handled;
            }
            return base.RespondToMouseDown(sender, e);
        }
    }
}
