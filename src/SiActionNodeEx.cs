using System;
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's SiActionNodeEx_t: a node of the commands tree, with its next sibling and its first child
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct SiActionNodeEx
    {
        public uint Size;
        public SiActionNodeType Type;
        public IntPtr Next;
        public IntPtr Children;
        public IntPtr Id;
        public IntPtr Label;
        public IntPtr Description;
    }
}
