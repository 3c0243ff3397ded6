using System;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// The property navlib reads or writes, and its value
    /// </summary>
    public class NavLibEventArgs : EventArgs
    {
        #region constructor

        public NavLibEventArgs(string propertyName, Value value)
        {
            this.PropertyName = propertyName;
            this.Value = value;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the name of the property
        /// </summary>
        public string PropertyName
        {
            get;
        }

        /// <summary>
        /// Gets or sets the value: navlib's written value, or the value a handler answers navlib's read with
        /// </summary>
        public Value Value
        {
            get;
            set;
        }

        #endregion
    }
}
