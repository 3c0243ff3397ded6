using System.Collections.Generic;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// The commands tree: the command sets of the application
    /// </summary>
    public class CommandTree : List<CommandSet>
    {
    }
}
