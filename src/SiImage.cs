/*
 * The native form of one image of the images property: a size, an SiImageType tag, a pointer to
 * the command id and a union of four possible sources. Every string in it travels as an IntPtr.
 */
using System;
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's SiImage_t: an image of the images property, with the union of its sources
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct SiImage
    {
        public int Size;
        public SiImageType Type;
        public IntPtr Id;
        public Union U;

        /// <summary>
        /// All four sources start at offset 0 and overlap, so the union is as large as its largest
        /// member, and writing one source overwrites the others.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct Union
        {
            [FieldOffset(0)] public FileSource File;
            [FieldOffset(0)] public ResourceSource Resource;
            [FieldOffset(0)] public DataSource Image;
            [FieldOffset(0)] public GlyphSource Glyph;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FileSource
        {
            public IntPtr Filename;
            public int Index;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ResourceSource
        {
            public IntPtr Filename;
            public IntPtr Id;
            public IntPtr Type;
            public int Index;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DataSource
        {
            public IntPtr Data;
            /// <summary>
            /// The byte count of the data at Data.
            /// </summary>
            public uint Size;
            public int Index;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct GlyphSource
        {
            public IntPtr FontFamily;
            public IntPtr Glyphs;
            public IntPtr Reserved1;
            public IntPtr Reserved2;
        }
    }
}
