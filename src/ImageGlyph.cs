namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// An image drawn from the glyphs of a font
    /// </summary>
    public class ImageGlyph : Image
    {
        #region constructor

        public ImageGlyph(string id, string font, string glyphs)
            : base(id)
        {
            this.Font = font;
            this.Glyphs = glyphs;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the font family
        /// </summary>
        public string Font
        {
            get;
        }

        /// <summary>
        /// Gets the glyphs of the font that draw the image
        /// </summary>
        public string Glyphs
        {
            get;
        }

        #endregion
    }
}
