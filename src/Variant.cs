/*
 * Holds one typed navlib value in an explicit-layout union, with a type tag at offset 0 and every
 * value field overlaid at offset 8, so writing one field overwrites the bytes the others read. The
 * typed setters write the tag together with the value, which keeps the tag and the value in step.
 * The Array setter leaves the tag alone, so its kind is named through Type. String decodes UTF-8
 * text from the array's pointer, CopyTo duplicates a value, and the implicit conversions read the
 * union as the requested type.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's value_t: the type, and at offset 8 the union of its values.
    /// Setting a value sets its type.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    class Variant
    {
        #region private fields

        /// <summary>
        /// Only the field named by this tag holds a meaningful value; reading any other field at
        /// offset 8 reinterprets the same bytes.
        /// </summary>
        [FieldOffset(0)] ValueType type;
        /// <summary>
        /// A bool is held as a 32-bit integer, and the bool conversion below treats any nonzero
        /// value as true.
        /// </summary>
        [FieldOffset(8)] uint @bool;
        [FieldOffset(8)] int @int;
        [FieldOffset(8)] float @float;
        [FieldOffset(8)] double @double;
        [FieldOffset(8)] Point point;
        [FieldOffset(8)] Vector vector;
        [FieldOffset(8)] Plane plane;
        [FieldOffset(8)] Box box;
        [FieldOffset(8)] Frustum frustum;
        [FieldOffset(8)] Matrix matrix;
        [FieldOffset(8)] IntPtr actionNodes;
        [FieldOffset(8)] Array array;

        #endregion

        #region internal properties

        /// <summary>
        /// Assigning Type alone leaves the union bytes unchanged, which is how an Array value is
        /// marked as String, CString or ImageArray.
        /// </summary>
        public ValueType Type { get { return this.type; } set { this.type = value; } }
        public uint Bool { get { return this.@bool; } set { this.type = ValueType.Bool; this.@bool = value; } }
        public int Int { get { return this.@int; } set { this.type = ValueType.Int; this.@int = value; } }
        public float Float { get { return this.@float; } set { this.type = ValueType.Float; this.@float = value; } }
        public double Double { get { return this.@double; } set { this.type = ValueType.Double; this.@double = value; } }
        public Point Point { get { return this.point; } set { this.type = ValueType.Point; this.point = value; } }
        public Vector Vector { get { return this.vector; } set { this.type = ValueType.Vector; this.vector = value; } }
        public Plane Plane { get { return this.plane; } set { this.type = ValueType.Plane; this.plane = value; } }
        public Box Box { get { return this.box; } set { this.type = ValueType.Box; this.box = value; } }
        public Frustum Frustum { get { return this.frustum; } set { this.type = ValueType.Frustum; this.frustum = value; } }
        public Matrix Matrix { get { return this.matrix; } set { this.type = ValueType.Matrix; this.matrix = value; } }
        public IntPtr ActionNodes { get { return this.actionNodes; } set { this.type = ValueType.ActionNodes; this.actionNodes = value; } }

        /// <summary>
        /// The string, string array or image array; its setter keeps the type, which names which of them it is.
        /// </summary>
        public Array Array { get { return this.array; } set { this.array = value; } }

        public bool IsStringType
        {
            get
            {
                // Both String and CString count as text, so either tag can be read through the
                // String property.
                return this.type == ValueType.String || this.type == ValueType.CString;
            }
        }

        /// <summary>
        /// The UTF-8 text that Array points to; its count includes the closing NUL.
        /// </summary>
        public string String
        {
            get
            {
                // The count includes the closing NUL, so subtracting one gives the text length; a
                // count of 6 gives 5 bytes, and a count of 0 gives -1.
                int length = (int)this.array.Count.ToUInt32() - 1;
                // A null pointer or a count of zero yields null instead of text.
                if (this.array.Pointer == IntPtr.Zero || length < 0)
                {
                    return null;
                }

                // The bytes are copied out of unmanaged memory before decoding, so the NUL is
                // never part of the result.
                byte[] bytes = new byte[length];
                Marshal.Copy(this.array.Pointer, bytes, 0, length);
                return Encoding.UTF8.GetString(bytes);
            }
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Copies the type and the union to another variant: the matrix is the union's largest member.
        /// </summary>
        public void CopyTo(Variant variant)
        {
            variant.type = this.type;
            // Assigning the matrix field copies all the bytes at offset 8 that the matrix spans,
            // whatever the tag says, so a Bool or Point value moves inside it unchanged.
            variant.matrix = this.matrix;
        }

        #endregion

        #region operator

        /// <summary>
        /// These conversions never check Type, so converting a variant tagged Int to double
        /// reinterprets its bytes instead of converting the number.
        /// </summary>
        public static implicit operator bool(Variant v) => v.@bool != 0;
        public static implicit operator int(Variant v) => v.@int;
        public static implicit operator double(Variant v) => v.@double;
        public static implicit operator Point(Variant v) => v.point;
        public static implicit operator Vector(Variant v) => v.vector;
        public static implicit operator Plane(Variant v) => v.plane;
        public static implicit operator Matrix(Variant v) => v.matrix;
        public static implicit operator Frustum(Variant v) => v.frustum;

        #endregion
    }
}
