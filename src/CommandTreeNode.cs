using System.Collections.Generic;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// A node of the commands tree: a command set, a category or a command
    /// </summary>
    public abstract class CommandTreeNode
    {
        #region constructor

        protected CommandTreeNode(Utf8String id, Utf8String label, Utf8String description)
        {
            this.Id = id;
            this.Label = label;
            this.Description = description;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the id of the node
        /// </summary>
        public Utf8String Id
        {
            get;
        }

        /// <summary>
        /// Gets the label navlib shows
        /// </summary>
        public Utf8String Label
        {
            get;
        }

        /// <summary>
        /// Gets the description navlib shows, or null
        /// </summary>
        public Utf8String Description
        {
            get;
        }

        /// <summary>
        /// Gets the children of the node
        /// </summary>
        public List<CommandTreeNode> Children
        {
            get;
        } = new List<CommandTreeNode>();

        #endregion
    }
}
