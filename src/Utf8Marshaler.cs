using System;
using System.Security;
using System.Text;
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// Custom marshaler between managed strings and null-terminated UTF-8 native buffers. Instances
    /// hold no state, so one shared instance serves every call.
    /// </summary>
    class Utf8Marshaler : ICustomMarshaler
    {
        #region static variables

        static Utf8Marshaler instance;
        #endregion

        #region ICustomMarshaler Members

        public static ICustomMarshaler GetInstance(string cookie)
        {
            // The check and the assignment are not locked, so concurrent first calls may each
            // create an instance. This does no harm because the marshaler has no fields.
            if (instance == null)
            {
                instance = new Utf8Marshaler();
            }

            return instance;
        }

        public void CleanUpManagedData(object ManagedObj)
        {
            // Nothing to do since all data can be garbage collected.
        }

        public
        void CleanUpNativeData(IntPtr pNativeData)
        {
            // The native memory was allocated in MarshalManagedToNative with Marshal.AllocHGlobal.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pNativeData);
        }

        public int GetNativeDataSize()
        {
            // -1 tells the runtime that the native data has no fixed size.
            return -1;
        }

        public IntPtr MarshalManagedToNative(object ManagedObj)
        {
            if (ManagedObj == null)
            {
                return IntPtr.Zero;
            }
            // A non-null object that is not a string also yields IntPtr.Zero, and nothing is
            // allocated for it.
            IntPtr iPtr = IntPtr.Zero;
            var str = ManagedObj as string;
            if (str != null)
            {
                // For example, "aé" encodes to 3 bytes, so 4 bytes are allocated with the
                // terminator.
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                iPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(bytes.Length + 1); // We must ensure a byte null at the end of the string.
                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, iPtr, bytes.Length);
                System.Runtime.InteropServices.Marshal.WriteByte(iPtr, bytes.Length, 0); // Adding Byte Null At end of the string.
            }
            return iPtr;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            // Find End Of UTF-8 String (null byte)
            int length = 0;
            // Scans up to the first zero byte, so the native data must be null-terminated. A
            // zero-length string gives an empty buffer and "".
            while (System.Runtime.InteropServices.Marshal.ReadByte(pNativeData, length) != 0)
            {
                length++;
            }

            byte[] buffer = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy(pNativeData, buffer, 0, length);
            return Encoding.UTF8.GetString(buffer);
        }

        #endregion
    }
}
