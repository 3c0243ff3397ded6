/*
 * Custom marshaler that turns a Value into a pinned native Variant and back. On the way out it
 * pins the Variant and every buffer it points at: string bytes, image descriptors with their
 * strings, and linked action nodes. All the handles go into a ValueMarshalerData, stored in a
 * static dictionary keyed by the returned address. CleanUpNativeData finds the record by that
 * address and frees the handles, so native pointers stay valid only between those two calls.
 * Coming back, a registered address yields the original Value, and any other address is wrapped in
 * a ValueWrapper over the native memory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace BriteZa.SpaceMouse.Navigation3D
{
    class ValueMarshaler : ICustomMarshaler
    {
        #region ICustomMarshaler Members

        public static ICustomMarshaler GetInstance(string cookie)
        {
            // Each lookup gets a new instance; shared state lives only in the static dictionary.
            return new ValueMarshaler();
        }

        public void CleanUpManagedData(object managedObj)
        {
            //nothing to do
        }

        public void CleanUpNativeData(System.IntPtr nativeData)
        {
            ValueMarshalerData marshalerData = null;

            // The entry is removed under the lock but disposed after it; an address that was never
            // registered, such as a ValueWrapper's, is ignored.
            lock (ValueMarshaler.marshalerData)
            {
                if (ValueMarshaler.marshalerData.TryGetValue(nativeData, out marshalerData))
                {
                    ValueMarshaler.marshalerData.Remove(nativeData);
                }
            }

            if (marshalerData != null)
            {
                marshalerData.Dispose();
            }
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public System.IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null) return System.IntPtr.Zero;

            if (!(managedObj is Value))
                throw new MarshalDirectiveException("Value must be used.");

            //special case for wrapped types
            if (managedObj is ValueWrapper)
            {
                ValueWrapper wrapper = managedObj as ValueWrapper;
                // A wrapper already refers to native memory, so its Variant is written back over
                // that memory and the same address is returned, with nothing pinned or registered.
                Marshal.StructureToPtr(wrapper.Variant, wrapper.NativeObject, false);

                return wrapper.NativeObject;
            }

            Value rawValue = managedObj as Value;

            // This is the Value's own Variant instance, so setting Array or ActionNodes below also
            // changes the Value kept alive in marshalerData.
            var variant = rawValue.Variant;

            ValueMarshalerData marshalerData = new ValueMarshalerData()
            {
                Value = rawValue, // keep alive for smooth run
            };

            // Payloads are checked in this order: byte buffer, image list, managed string, command
            // tree; a value with none of these is marshaled from its Variant alone.
            if (rawValue.Array != null)
            {
                GCHandle ghArray = GCHandle.Alloc(rawValue.Array, GCHandleType.Pinned);                
                marshalerData.ObjectHandles.Add(ghArray);

                variant.Array = new Array(ghArray.AddrOfPinnedObject(), (System.UIntPtr)rawValue.Array.Length);
            }
            else if (variant.Type == ValueType.ImageArray)
            {
                int imageCount = rawValue.Images.Count;
                if (imageCount > 0)
                {
                    SiImage[] siImages = new SiImage[imageCount];

                    // Reserves four handle slots per image, the most any kind below adds: a
                    // resource pins its Id plus three strings.
                    marshalerData.ObjectHandles.Capacity += rawValue.Images.Count * (4 * 1);

                    int iImg = -1;
                    // Each descriptor's Size is the marshaled size of SiImage, taken once from the
                    // first, still default, element.
                    int imgSize = Marshal.SizeOf(siImages[0]);
                    foreach (var image in rawValue.Images)
                    {
                        iImg++;

                        siImages[iImg].Size = imgSize;

                        // Every image gets a pinned zero-terminated UTF-8 Id; the type checks then
                        // fill the union member for its kind, and an image matching none keeps
                        // only Size and Id.
                        GCHandle ghData = GCHandle.Alloc(Encoding.UTF8.GetBytes(image.Id + '\0'), GCHandleType.Pinned);
                        marshalerData.ObjectHandles.Add(ghData);
                        siImages[iImg].Id = ghData.AddrOfPinnedObject();

                        var imageFile = image as ImageFile;
                        if (imageFile != null)
                        {
                            siImages[iImg].Type = SiImageType.ImageFile;

                            ghData = GCHandle.Alloc(Encoding.UTF8.GetBytes(imageFile.Filename + '\0'), GCHandleType.Pinned);
                            marshalerData.ObjectHandles.Add(ghData);
                            siImages[iImg].U.File.Filename = ghData.AddrOfPinnedObject();
                            siImages[iImg].U.File.Index = imageFile.Index;
                            continue;
                        }

                        var imageResource = image as ImageResource;
                        if (imageResource != null)
                        {
                            siImages[iImg].Type = SiImageType.ResourceFile;

                            ghData = GCHandle.Alloc(Encoding.UTF8.GetBytes(imageResource.Filename + '\0'), GCHandleType.Pinned);
                            marshalerData.ObjectHandles.Add(ghData);
                            siImages[iImg].U.Resource.Filename = ghData.AddrOfPinnedObject();

                            ghData = GCHandle.Alloc(Encoding.UTF8.GetBytes(imageResource.Name + '\0'), GCHandleType.Pinned);
                            marshalerData.ObjectHandles.Add(ghData);
                            siImages[iImg].U.Resource.Id = ghData.AddrOfPinnedObject();

                            ghData = GCHandle.Alloc(Encoding.UTF8.GetBytes(imageResource.Type + '\0'), GCHandleType.Pinned);
                            marshalerData.ObjectHandles.Add(ghData);
                            siImages[iImg].U.Resource.Type = ghData.AddrOfPinnedObject();

                            siImages[iImg].U.Resource.Index = imageResource.Index;
                            continue;
                   
                        }

                        var imageData = image as ImageData;
                        if (imageData != null)
                        {
                            siImages[iImg].Type = SiImageType.Image;

                            // Image bytes are pinned without a terminator, and their length goes
                            // separately into Size.
                            ghData = GCHandle.Alloc(imageData.Data, GCHandleType.Pinned);
                            marshalerData.ObjectHandles.Add(ghData);
                            siImages[iImg].U.Image.Data = ghData.AddrOfPinnedObject();

                            siImages[iImg].U.Image.Size = (uint)imageData.Data.Length;
                            siImages[iImg].U.Image.Index = imageData.Index;
                            continue;
                        }

                        var imageGlyph = image as ImageGlyph;
                        if (imageGlyph != null)
                        {
                            siImages[iImg].Type = SiImageType.Glyph;

                            ghData = GCHandle.Alloc(Encoding.UTF8.GetBytes(imageGlyph.Font + '\0'), GCHandleType.Pinned);
                            marshalerData.ObjectHandles.Add(ghData);
                            siImages[iImg].U.Glyph.FontFamily = ghData.AddrOfPinnedObject();

                            // Glyph text is encoded as UTF-16, unlike the other strings here, so
                            // the appended '\0' becomes two zero bytes.
                            ghData = GCHandle.Alloc(Encoding.Unicode.GetBytes(imageGlyph.Glyphs + '\0'), GCHandleType.Pinned);
                            marshalerData.ObjectHandles.Add(ghData);
                            siImages[iImg].U.Glyph.Glyphs = ghData.AddrOfPinnedObject();

                            siImages[iImg].U.Glyph.Reserved1 = System.IntPtr.Zero;
                            siImages[iImg].U.Glyph.Reserved2 = System.IntPtr.Zero;
                        }
                    }

                    GCHandle ghArray = GCHandle.Alloc(siImages, GCHandleType.Pinned);
                    marshalerData.ObjectHandles.Add(ghArray);

                    // The Variant points at the pinned descriptor array with the image count, not
                    // a byte length.
                    variant.Array = new Array(ghArray.AddrOfPinnedObject(), (System.UIntPtr)imageCount);
                }
            }
            else if (rawValue.String != null)
            {
                byte[] utf8 = Encoding.UTF8.GetBytes(rawValue.String + '\0');

                GCHandle ghData = GCHandle.Alloc(utf8, GCHandleType.Pinned);
                marshalerData.ObjectHandles.Add(ghData);

                // The length includes the terminator: "ab" gives three bytes and a count of 3.
                variant.Array = new Array(ghData.AddrOfPinnedObject(), (System.UIntPtr)utf8.Length);
            }
            else if (variant.Type == ValueType.ActionNodes && rawValue.Commands != null)
            {
                System.IntPtr nextNode = System.IntPtr.Zero;
                // Top-level nodes are built last to first so each can link Next to the node built
                // before it; the first node ends up heading the list, and null entries are skipped
                // without breaking the chain.
                for (int i = rawValue.Commands.Count - 1; i >= 0; --i)
                {
                    var actionNode = rawValue.Commands[i];
                    if (actionNode != null)
                    {
                        nextNode = PinObject(marshalerData.ObjectHandles, actionNode, nextNode);
                    }
                }
                variant.ActionNodes = nextNode;
            }

            // The Variant is pinned last, and its address is both the return value and the
            // dictionary key.
            GCHandle gh = GCHandle.Alloc(variant, GCHandleType.Pinned);
            marshalerData.ObjectHandles.Add(gh);

            System.IntPtr result = gh.AddrOfPinnedObject();

            lock (ValueMarshaler.marshalerData)
            {
                ValueMarshaler.marshalerData.Add(result, marshalerData);
            }

            return result;
        }

        public object MarshalNativeToManaged(System.IntPtr nativeData)
        {
            ValueMarshalerData marshalerData = null;

            lock (ValueMarshaler.marshalerData)
            {
                if (!ValueMarshaler.marshalerData.TryGetValue(nativeData, out marshalerData))
                {
                    marshalerData = null;
                }
            }

            Value value = null;
            if (marshalerData != null)
            {
                value = marshalerData.Value;
            }
            else
            {
                // Unregistered memory is copied into a new ValueWrapper's Variant, and the wrapper
                // keeps the address so a later MarshalManagedToNative writes back to it.
                value = new ValueWrapper(nativeData);
                Marshal.PtrToStructure(nativeData, value.Variant);
            }

            if (value.Variant.IsStringType)
            {
                if (value.Array != null)
                {
                    // A byte-buffer value is decoded without its last byte, the terminator: a
                    // 3-byte buffer for "ab" yields "ab".
                    value.String = Encoding.UTF8.GetString(value.Array, 0, value.Array.Length - 1);
                }
                else if (value.Variant.Array.Pointer != System.IntPtr.Zero)
                {
                    // Otherwise the text comes from the Variant's own string conversion over its
                    // native Array pointer; a zero pointer leaves String unchanged.
                    value.String = value.Variant.String;
                }
            }

            return value;
        }

        /// <summary>
        /// Builds one native action node and, recursively, its children, and returns the pinned
        /// node's address. Every handle is appended to objectHandles so the caller's
        /// ValueMarshalerData frees them together. Children are built last to first, so the
        /// returned chain starts with the first child.
        /// </summary>
        static IntPtr PinObject(List<GCHandle> objectHandles, CommandTreeNode node, IntPtr nextNode)
        {
            IntPtr children = System.IntPtr.Zero;
            if (node.Children != null)
            {
                for (int i = node.Children.Count- 1; i >= 0; --i)
                {
                    var childActionNode = node.Children[i];
                    if (childActionNode != null)
                    {
                    children = PinObject(objectHandles, childActionNode, children);
                }
            }

            }

            SiActionNodeEx siActionNode = new SiActionNodeEx()
            {
                Next = nextNode,
                Children = children,
            };

            // Id is pinned unconditionally, while Label and Description are pinned only when
            // present and otherwise stay zero pointers.
            var gh = GCHandle.Alloc(node.Id.Utf8, GCHandleType.Pinned);
            objectHandles.Add(gh);
            siActionNode.Id = gh.AddrOfPinnedObject();

            if (node.Label != null)
            {
                gh = GCHandle.Alloc(node.Label.Utf8, GCHandleType.Pinned);
                objectHandles.Add(gh);
                siActionNode.Label = gh.AddrOfPinnedObject();
            }

            if (node.Description != null)
            {
                gh = GCHandle.Alloc(node.Description.Utf8, GCHandleType.Pinned);
                objectHandles.Add(gh);
                siActionNode.Description = gh.AddrOfPinnedObject();
            }

            // Command is tested first, so a node matching more than one check gets Action; a node
            // matching none keeps the default Type.
            if (node is Command)
            {
                siActionNode.Type = SiActionNodeType.Action;
            }
            else if (node is CommandSet)
            {
                siActionNode.Type = SiActionNodeType.ActionSet;
            }
            else if (node is Category)
            {
                siActionNode.Type = SiActionNodeType.Category;
            }

            gh = GCHandle.Alloc(siActionNode, GCHandleType.Pinned);
            objectHandles.Add(gh);

            return gh.AddrOfPinnedObject();
        }

        #region static variables

        /// <summary>
        /// Maps each pinned Variant address to the handles and the Value that must stay alive until
        /// CleanUpNativeData runs for that address.
        /// </summary>
        static Dictionary<IntPtr, ValueMarshalerData> marshalerData = new Dictionary<IntPtr, ValueMarshalerData>();

        #endregion

        #endregion

    }
}
