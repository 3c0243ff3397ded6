/*
 * A point as three packed doubles X, Y and Z; the array constructor reads the first three elements
 * and throws if there are fewer.
 */
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Point
    {
        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point(double[] point)
        {
            X = point[0];
            Y = point[1];
            Z = point[2];
        }

        public double X;
        public double Y;
        public double Z;
    }
}
