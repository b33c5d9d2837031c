/*
 * Exposes the program's named images as static properties, all backed by one embedded PNG, so
 * every property yields the same picture. Each read calls Blank, which decodes a new Bitmap from
 * the manifest stream. Callers therefore get a fresh object on every access and own its disposal.
 */
using System.Drawing;

namespace PETranslator.Properties
{
    /// <summary>
    /// The program's images. The original art is missing: every name gives the same blank
    /// placeholder image (Blank.png, embedded in the assembly).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Returns a new Bitmap on each call. If the manifest name does not match an embedded
        /// resource, GetManifestResourceStream returns null and constructing the Bitmap throws.
        /// </summary>
        private static Bitmap Blank()
        {
            // The using block disposes the resource stream as soon as the Bitmap constructor
            // returns.
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("PETranslator.Properties.Blank.png"))
            {
                return new Bitmap(stream);
            }
        }

        /// <summary>
        /// Every property forwards to Blank, so they all give identical images. To give one
        /// property a different image, it needs its own resource and loader instead of Blank.
        /// </summary>
        internal static Bitmap ActualSizeHS
        {
            get { return Blank(); }
        }

        internal static Bitmap AddTableHS
        {
            get { return Blank(); }
        }

        internal static Bitmap Clear
        {
            get { return Blank(); }
        }

        internal static Bitmap ConflictHS
        {
            get { return Blank(); }
        }

        internal static Bitmap CopyHS
        {
            get { return Blank(); }
        }

        internal static Bitmap DoubleRightArrowHS
        {
            get { return Blank(); }
        }

        internal static Bitmap EditTableHS
        {
            get { return Blank(); }
        }

        internal static Bitmap ExportDic
        {
            get { return Blank(); }
        }

        internal static Bitmap Filter2HS
        {
            get { return Blank(); }
        }

        internal static Bitmap FindHS
        {
            get { return Blank(); }
        }

        internal static Bitmap Flag_blueHS
        {
            get { return Blank(); }
        }

        internal static Bitmap Flag_greenHS
        {
            get { return Blank(); }
        }

        internal static Bitmap Flag_redHS
        {
            get { return Blank(); }
        }

        internal static Bitmap Hex
        {
            get { return Blank(); }
        }

        internal static Bitmap ImportDic
        {
            get { return Blank(); }
        }

        internal static Bitmap LeftArrowHS
        {
            get { return Blank(); }
        }

        internal static Bitmap PageWidthHS
        {
            get { return Blank(); }
        }

        internal static Bitmap RightArrowHS
        {
            get { return Blank(); }
        }

        internal static Bitmap RulerHS
        {
            get { return Blank(); }
        }

        internal static Bitmap UnicodeDown
        {
            get { return Blank(); }
        }

        internal static Bitmap bin_closed
        {
            get { return Blank(); }
        }
    }
}
