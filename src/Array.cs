using System;
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's array: a pointer to the data and the count of its elements
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct Array
    {
        public Array(IntPtr pointer, UIntPtr count)
        {
            Pointer = pointer;
            Count = count;
        }

        public IntPtr Pointer;
        public UIntPtr Count;
    }
}
