/*
 * A plane as four packed doubles X, Y, Z and D; the example's (0, 0, 1, 0) is the plane z = 0. The
 * array constructor needs four elements.
 */
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Plane
    {
        public Plane(double x, double y, double z, double d)
        {
            X = x;
            Y = y;
            Z = z;
            D = d;
        }

        public Plane(double[] plane)
        {
            X = plane[0];
            Y = plane[1];
            Z = plane[2];
            D = plane[3];
        }

        public double X;
        public double Y;
        public double Z;
        public double D;
    }
}
