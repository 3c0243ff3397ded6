/*
 * Three doubles laid out back to back with no padding; the array constructor reads only indices 0
 * to 2 and ignores any further elements.
 */
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Vector
    {
        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector(double[] vector)
        {
            X = vector[0];
            Y = vector[1];
            Z = vector[2];
        }

        public double X;
        public double Y;
        public double Z;
    }
}
