/*
 * Declares the cdecl entry points of the TDxNavLib library. NlCreate returns a handle through its
 * out parameter, and NlReadValue, NlWriteValue and NlClose take that handle. Each one returns an
 * AccessorResult instead of throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's entry points
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// The profile name is marshalled as UTF-8, and the accessor array goes in with its element
        /// count.
        /// </summary>
        [DllImport("TDxNavLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern AccessorResult NlCreate(out ulong handle, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Utf8Marshaler))] string appName, [In] Accessor[] accessors, UIntPtr accessorCount, ref CreateOptions options);

        [DllImport("TDxNavLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern AccessorResult NlClose(ulong handle);

        /// <summary>
        /// The value is marshalled both ways, so navlib can fill it in place.
        /// </summary>
        [DllImport("TDxNavLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern AccessorResult NlReadValue(ulong handle, [MarshalAs(UnmanagedType.LPStr)] string name, [In, Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ValueMarshaler))] Value value);

        [DllImport("TDxNavLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern AccessorResult NlWriteValue(ulong handle, [MarshalAs(UnmanagedType.LPStr)] string name, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ValueMarshaler))] Value value);
    }
}
