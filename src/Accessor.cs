using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's accessor: the functions navlib calls to read and write a property of the application
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct Accessor
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string Name;
        public GetPropertyValue FnGet;
        public SetPropertyValue FnSet;
        public ulong Param;
    }
}
