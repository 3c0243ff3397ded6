using System;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// A navlib call that failed, with navlib's error code
    /// </summary>
    public class NavlibException : Exception
    {
        #region constructor

        public NavlibException(NavlibErrc errorCode)
            : base("navlib error " + errorCode)
        {
            this.ErrorCode = errorCode;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets navlib's error code
        /// </summary>
        public NavlibErrc ErrorCode
        {
            get;
        }

        #endregion
    }
}
