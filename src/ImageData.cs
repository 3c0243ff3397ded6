namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// An image from the bytes of an image file
    /// </summary>
    public class ImageData : Image
    {
        #region constructor

        public ImageData(string id, byte[] data, int index = 0)
            : base(id)
        {
            this.Data = data;
            this.Index = index;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the bytes of the image
        /// </summary>
        public byte[] Data
        {
            get;
        }

        /// <summary>
        /// Gets the index of the image in the data
        /// </summary>
        public int Index
        {
            get;
        }

        #endregion
    }
}
