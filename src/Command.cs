namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// A command the 3D mouse buttons can be assigned to
    /// </summary>
    public class Command : CommandTreeNode
    {
        #region constructor

        public Command(Utf8String id, Utf8String label, Utf8String description = null)
            : base(id, label, description)
        {
        }

        #endregion
    }
}
