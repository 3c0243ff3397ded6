/*
 * A view frustum as six packed doubles: left, right, bottom and top, then near and far.
 */
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Frustum
    {
        public Frustum(double left, double right, double bottom, double top, double near, double far)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
            Near = near;
            Far = far;
        }

        /// <summary>
        /// Reads the array in field order and needs at least six elements; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Frustum(double[] frustum)
        {
            Left = frustum[0];
            Right = frustum[1];
            Bottom = frustum[2];
            Top = frustum[3];
            Near = frustum[4];
            Far = frustum[5];
        }

        public double Left;
        public double Right;
        public double Bottom;
        public double Top;
        public double Near;
        public double Far;
    }
}
