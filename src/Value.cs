/*
 * Wraps the native Variant in a managed value that can be built from, and converted back to,
 * booleans, numbers, geometry structs, strings, image lists and command trees. Scalar and geometry
 * data go straight into the Variant. Strings, byte buffers, images and commands are kept in
 * managed properties with only the Variant's Type set, and ValueMarshaler turns them into pinned
 * native memory when the value crosses to native code.
 */
using System;
using System.Collections.Generic;


namespace BriteZa.SpaceMouse.Navigation3D
{
    public class Value
    {
        #region public properties

        /// <summary>
        /// One Variant instance is created with each Value and changed in place by the constructors
        /// and setters; ValueMarshaler also fills its Array or ActionNodes field and pins this same
        /// instance.
        /// </summary>
        internal Variant Variant
        {
            get;
        } = new Variant();

        #endregion

        #region constructor

        public Value()
        {
        }

        public Value(bool b)
        {
            // Booleans are stored as an unsigned 1 or 0.
            this.Variant.Bool = b ? (uint)1 : 0;
        }

        public Value(int i)
        {
            this.Variant.Int = i;
        }

        public Value(float f)
        {
            this.Variant.Float = f;
        }

        public Value(double d)
        {
            this.Variant.Double = d;
        }

        /// <summary>
        /// The geometry constructors take their struct by ref; the implicit conversions below pass
        /// a reference to their own parameter copy.
        /// </summary>
        public Value(ref Point point)
        {
            this.Variant.Point = point;
        }

        public Value(ref Vector vector)
        {
            this.Variant.Vector = vector;
        }

        public Value(ref Plane plane)
        {
            this.Variant.Plane = plane;
        }

        public Value(ref Box box)
        {
            this.Variant.Box = box;
        }

        public Value(ref Matrix matrix)
        {
            this.Variant.Matrix = matrix;
        }

        public Value(ref Frustum frustum)
        {
            this.Variant.Frustum = frustum;
        }

        public Value(string aString)
        {
            // Only the type tag is set here; the text stays in the managed String property until
            // ValueMarshaler encodes it and points the Variant's Array at it.
            this.Variant.Type = ValueType.String;
            this.String = aString;
        }

        public Value(List<Image> images)
        {
            this.Variant.Type = ValueType.ImageArray;
            this.Images = images;
        }

        public Value(CommandSet commands)
        {
            this.Variant.Type = ValueType.ActionNodes;
            // A single command set becomes a one-entry tree through the collection initializer, so
            // both command constructors reach the marshaler as a CommandTree.
            this.Commands = new CommandTree() { commands };
        }
        public Value(CommandTree commands)
        {
            this.Variant.Type = ValueType.ActionNodes;
            this.Commands = commands;
        }

        /// <summary>
        /// Raw bytes are tagged as a string. ValueMarshaler pins this buffer as it is and, reading
        /// back, decodes it without its last byte, so the buffer should end with a zero terminator.
        /// </summary>
        internal Value(byte[] bytes)
        {
            this.Variant.Type = ValueType.String;
            this.Array = bytes;
        }

        #endregion

        #region internal properties
        /// <summary>
        /// Set only by the byte-array constructor; when non-null it takes priority over every other
        /// payload in ValueMarshaler.
        /// </summary>
        internal byte[] Array
        {
            get;
        }

        internal CommandTree Commands
        {
            get;
        }

        internal List<Image> Images
        {
            get;
        }

        /// <summary>
        /// Settable because ValueMarshaler fills it when reading a string-typed Variant back.
        /// </summary>
        internal string String
        {
            get;
            set;
        }

        internal Point Point
        {
            get
            {
                return Variant.Point;
            }
            set
            {
                Variant.Point = value;
            }
        }

        internal Vector Vector
        {
            get
            {
                return Variant.Vector;
            }
            set
            {
                Variant.Vector = value;
            }
        }

        internal Plane Plane
        {
            get
            {
                return Variant.Plane;
            }
            set
            {
                Variant.Plane = value;
            }
        }

        internal Box Box
        {
            get
            {
                return Variant.Box;
            }
            set
            {
                Variant.Box = value;
            }
        }

        internal Matrix Matrix
        {
            get
            {
                return Variant.Matrix;
            }
            set
            {
                Variant.Matrix = value;
            }
        }

        internal Frustum Frustum
        {
            get
            {
                return Variant.Frustum;
            }
            set
            {
                Variant.Frustum = value;
            }
        }


        #endregion

        #region public operator
        /// <summary>
        /// These conversions rely on the Variant's own implicit conversions, and Value adds no type
        /// check of its own.
        /// </summary>
        public static implicit operator bool(Value v) => v.Variant;
        public static implicit operator int(Value v) => v.Variant;
        public static implicit operator double(Value v) => v.Variant;
        public static implicit operator Point(Value v) => v.Variant;
        public static implicit operator Vector(Value v) => v.Variant;
        public static implicit operator Plane(Value v) => v.Variant;
        public static implicit operator Matrix(Value v) => v.Variant;
        public static implicit operator Frustum(Value v) => v.Variant;
        /// <summary>
        /// Returns the managed String, which stays null for a byte-built value until ValueMarshaler
        /// decodes it; any non-string type throws InvalidCastException.
        /// </summary>
        public static implicit operator string(Value v)
        {
            if (v.Variant.IsStringType)
            {
                return v.String;
            }
            else
            {
                throw new InvalidCastException("Cannot convert Type to string");
            }
        }
        #endregion

        #region public methods

        public static implicit operator Value(bool b)
        {
            return new Value(b);
        }

        public static implicit operator Value(int i)
        {
            return new Value(i);
        }

        public static implicit operator Value(float f)
        {
            // A float goes through the float constructor and lands in the Variant's Float field,
            // not widened to Double.
            return new Value(f);
        }

        public static implicit operator Value(double d)
        {
            return new Value(d);
        }

        public static implicit operator Value(Point point)
        {
            return new Value(ref point);
        }

        public static implicit operator Value(Vector vector)
        {
            return new Value(ref vector);
        }

        public static implicit operator Value(Plane plane)
        {
            return new Value(ref plane);
        }

        public static implicit operator Value(Box box)
        {
            return new Value(ref box);
        }

        public static implicit operator Value(Matrix matrix)
        {
            return new Value(ref matrix);
        }

        public static implicit operator Value(Frustum frustum)
        {
            return new Value(ref frustum);
        }

        public static implicit operator Value(string aString)
        {
            return new Value(aString);
        }
        
        public static implicit operator Value(List<Image> images)
        {
            return new Value(images);
        }

        public static implicit operator Value(CommandSet commands)
        {
            return new Value(commands);
        }

        public static implicit operator Value(CommandTree commands)
        {
            return new Value(commands);
        }

        #endregion
    }
}
