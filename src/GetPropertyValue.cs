/*
 * Native-callable cdecl signature that takes a 64-bit parameter and an ANSI property name, and
 * fills an in-out Variant.
 */
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    delegate AccessorResult GetPropertyValue([In, MarshalAs(UnmanagedType.U8)] ulong param, [In, MarshalAs(UnmanagedType.LPStr)] string property, [In, Out] Variant variant);
}
