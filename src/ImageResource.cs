namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// An image resource in a resource file
    /// </summary>
    public class ImageResource : Image
    {
        #region constructor

        public ImageResource(string id, string filename, string name, string type, int index = 0)
            : base(id)
        {
            this.Filename = filename;
            this.Name = name;
            this.Type = type;
            this.Index = index;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the path of the resource file
        /// </summary>
        public string Filename
        {
            get;
        }

        /// <summary>
        /// Gets the name of the resource
        /// </summary>
        public string Name
        {
            get;
        }

        /// <summary>
        /// Gets the type of the resource
        /// </summary>
        public string Type
        {
            get;
        }

        /// <summary>
        /// Gets the index of the image in the resource
        /// </summary>
        public int Index
        {
            get;
        }

        #endregion
    }
}
