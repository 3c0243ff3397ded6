namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// An image navlib shows for a command, by its id
    /// </summary>
    public abstract class Image
    {
        #region constructor

        protected Image(string id)
        {
            this.Id = id;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the id of the command the image belongs to
        /// </summary>
        public string Id
        {
            get;
        }

        #endregion
    }
}
