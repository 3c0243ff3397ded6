namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// A category that groups commands in a command set
    /// </summary>
    public class Category : CommandTreeNode
    {
        #region constructor

        public Category(Utf8String id, Utf8String label, Utf8String description = null)
            : base(id, label, description)
        {
        }

        #endregion
    }
}
