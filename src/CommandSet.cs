namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// A set of commands, such as the commands of one mode of the application
    /// </summary>
    public class CommandSet : CommandTreeNode
    {
        #region constructor

        public CommandSet(Utf8String id, Utf8String label, Utf8String description = null)
            : base(id, label, description)
        {
        }

        #endregion
    }
}
