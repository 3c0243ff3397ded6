using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's options for NlCreate
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct CreateOptions
    {
        public uint Size;
        public bool MultiThreaded;
        public Options Options;
    }
}
