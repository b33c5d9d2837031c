/*
 * Three disposable scopes each change one drawing setting of a Graphics in the constructor and put
 * back the value captured there when disposed. A using block can therefore limit anti-aliased
 * shapes, ClearType grid-fitted text or a narrowed clip to just the drawing inside it. Because
 * each scope restores exactly what it captured, nested scopes on one Graphics must be disposed in
 * reverse order of creation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace Office2007Renderer
{
    /// <summary>
    /// Used to enable antalias during painting process
    /// </summary>
    public class UseAntiAlias : IDisposable
    {
        private Graphics _g;
        private SmoothingMode _old;

        public UseAntiAlias(Graphics g)
        {
            _g = g;
            _old = _g.SmoothingMode;
            _g.SmoothingMode = SmoothingMode.AntiAlias;
        }

        #region IDisposable Members

        public void Dispose()
        {
            _g.SmoothingMode = _old;
        }

        #endregion
    }

    public class UseClearTypeGridFit : IDisposable
    {
        private Graphics _g;
        private TextRenderingHint _old;
        public UseClearTypeGridFit(Graphics g)
        {
            _g = g;
            _old = _g.TextRenderingHint;
            _g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        }
        #region IDisposable Members

        public void Dispose()
        {
            _g.TextRenderingHint = _old;
        }

        #endregion
    }

    public class UseClipping : IDisposable
    {
        private Graphics _g;
        Region _old;

        public UseClipping(Graphics g, GraphicsPath path)
        {
            _g = g;
            // The Clip getter hands back a separate Region, which this scope owns and disposes
            // after restoring it.
            _old = g.Clip;
            // Intersecting a clone narrows the current clip, so drawing stays limited by both the
            // outer clip and the path or region.
            Region _new = _old.Clone();
            _new.Intersect(path);
            _g.Clip = _new;
            // The Graphics keeps its own copy of the clip.
            _new.Dispose();
        }
        public UseClipping(Graphics g, Region region)
        {
            _g = g;
            _old = g.Clip;
            Region _new = _old.Clone();
            _new.Intersect(region);
            _g.Clip = _new;
            _new.Dispose();
        }
        #region IDisposable Members
        public void Dispose()
        {
            _g.Clip = _old;
            _old.Dispose();
        }
        #endregion
    }
}
