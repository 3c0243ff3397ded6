namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// An image in an image file
    /// </summary>
    public class ImageFile : Image
    {
        #region constructor

        public ImageFile(string id, string filename, int index = 0)
            : base(id)
        {
            this.Filename = filename;
            this.Index = index;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the path of the image file
        /// </summary>
        public string Filename
        {
            get;
        }

        /// <summary>
        /// Gets the index of the image in the file
        /// </summary>
        public int Index
        {
            get;
        }

        #endregion
    }
}
