/*
 * A Value bound to the native Variant memory it was read from, so marshaling it back overwrites
 * that same memory in place.
 */
using System;

namespace BriteZa.SpaceMouse.Navigation3D
{
    public class ValueWrapper : Value
    {
        #region constructor

        public ValueWrapper(System.IntPtr nativeObject)
        {
            this.NativeObject = nativeObject;
        }

        #endregion

        #region internal properties

        internal System.IntPtr NativeObject
        {
            get;
        }

        #endregion
    }
}
