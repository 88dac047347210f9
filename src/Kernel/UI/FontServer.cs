using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.Kernel;

namespace Heteroptera.Kernel.UI
{
    /// <summary>
    /// Provides a collection of reusable, shared GDI+ fonts.
    /// This server reduces resource allocation by pre-caching fonts.
    /// </summary>
    public static class FontServer
    {
        /// <summary>
        /// The adjusted fonts divide by UiScale, so the size as drawn stays the same at any
        /// interface scale.
        /// </summary>
        public static Font smalAdjusted = GH_FontServer.NewFont(GH_FontServer.FamilyScript, 8.0f / GH_GraphicsUtil.UiScale, FontStyle.Regular);

        public static Font smallerAdjusted = GH_FontServer.NewFont(GH_FontServer.FamilyScript, 7.0f / GH_GraphicsUtil.UiScale, FontStyle.Regular);

        // ====================================================================
        // PRIVATE PRE-CACHED FONT FIELDS
        // ====================================================================

        // --- Script Font: Point size 10.0, Italic ---
        // Target Point Size: 10.0
        private static Font _fontScript10 =
            GH_FontServer.NewFont(GH_FontServer.FamilyScript, 10f, FontStyle.Italic);

        // --- Standard Font ---

        // 6.0 Point Font - Absolute Size
        // Target Point Size: 6.0
        private static Font _fontStandard6 =
            GH_FontServer.NewFont(GH_FontServer.FamilyStandard, 6f, FontStyle.Regular);

        // 8.0 Point Font (Regular)
        // Target Point Size: 8.0
        private static Font _fontStandard8 =
            GH_FontServer.NewFont(GH_FontServer.FamilyStandard, 8f, FontStyle.Regular);

        // 10.0 Point Font (Bold)
        // Target Point Size: 10.0
        private static Font _fontStandard10 =
            GH_FontServer.NewFont(GH_FontServer.FamilyStandard, 10f, FontStyle.Bold);

        // 8.0 Point Font (Bold)
        // Target Point Size: 8.0
        private static Font _fontStandard8Bold =
            GH_FontServer.NewFont(GH_FontServer.FamilyStandard, 8f, FontStyle.Bold);

        // 8.0 Point Font (Italic)
        // Target Point Size: 8.0
        private static Font _fontStandard8Italic =
            GH_FontServer.NewFont(GH_FontServer.FamilyStandard, 8f, FontStyle.Italic);

        // 8.0 Point Font (UI Scaled)
        // Target Point Size: 8.0 / GH_GraphicsUtil.UiScale
        private static Font _sizedStandard8 =
            GH_FontServer.NewFont(GH_FontServer.FamilyStandard, 8f / GH_GraphicsUtil.UiScale, FontStyle.Regular);

        // 10.0 Point Font (Bold, UI Scaled)
        // Target Point Size: 10.0 / GH_GraphicsUtil.UiScale
        private static Font _sizedStandard10 =
            GH_FontServer.NewFont(GH_FontServer.FamilyStandard, 10f / GH_GraphicsUtil.UiScale, FontStyle.Bold);

        // --- Console Font ---

        // 8.0 Point Font - Absolute Size
        // Target Point Size: 8.0
        private static Font _fontConsole8 =
            GH_FontServer.NewFont(GH_FontServer.FamilyConsole, 8f, FontStyle.Regular);

        // 10.0 Point Font - Absolute Size
        // Target Point Size: 10.0
        private static Font _fontConsole10 =
            GH_FontServer.NewFont(GH_FontServer.FamilyConsole, 10f, FontStyle.Regular);

        // 8.0 Point Font (UI Scaled)
        // Target Point Size: 8.0 / GH_GraphicsUtil.UiScale
        private static Font _sizedConsole8 =
            GH_FontServer.NewFont(GH_FontServer.FamilyConsole, 8f / GH_GraphicsUtil.UiScale, FontStyle.Regular);

        // 10.0 Point Font (UI Scaled)
        // Target Point Size: 10.0 / GH_GraphicsUtil.UiScale
        private static Font _sizedConsole10 =
            GH_FontServer.NewFont(GH_FontServer.FamilyConsole, 10f / GH_GraphicsUtil.UiScale, FontStyle.Regular);

        // ====================================================================
        // SHARED INFRASTRUCTURE
        // ====================================================================

        // Graphics object used for predictive calculations.
        private static Graphics _graphics = Graphics.FromImage(new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format24bppRgb));
    }
}
