/*
 * Holds a string together with its UTF-8 bytes plus a trailing zero byte, and re-encodes them
 * whenever the string is replaced; implicit conversions let plain strings stand in for it.
 */
using System;
using System.Text;

namespace BriteZa.SpaceMouse.Navigation3D
{
    public class Utf8String
    {
        byte[] utf8String;
        string @string;

        public Utf8String(string aString)
        {
            this.@string = aString;
            // The appended '\0' encodes to one zero byte, so "ab" gives three bytes; a null
            // argument concatenates as empty and yields the single zero byte.
            this.utf8String = Encoding.UTF8.GetBytes(aString + '\0');
        }

        public string String
        {
            get
            {
                return this.@string;
            }
            set
            {
                this.@string = value;

                if (value != null)
                {
                    this.utf8String = Encoding.UTF8.GetBytes(value + '\0');
                }
                else
                {
                    // Unlike the constructor, assigning null here leaves Utf8 null rather than a
                    // lone terminator.
                    this.utf8String = null;
                }
            }
        }

        public byte[] Utf8
        {
            get
            {
                return this.utf8String;
            }
        }

        public static implicit operator Utf8String(string aString)
        {
            return new Utf8String(aString);
        }

        public static implicit operator string(Utf8String utf8String)
        {
            // A null Utf8String throws NullReferenceException here.
            return utf8String.@string;
        }
    }

}
