/*
 * The delegate navlib calls to write a property: cdecl, with the name as an ANSI string and the
 * value unpacked by ValueMarshaler.
 */
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    delegate AccessorResult SetPropertyValue([In, MarshalAs(UnmanagedType.U8)] ulong param, [In, MarshalAs(UnmanagedType.LPStr)] string property, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ValueMarshaler))] Value value);
}
