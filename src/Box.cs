/*
 * A box held as its Min and Max corners, packed as six contiguous doubles; the array constructor
 * reads min x, y, z, then max x, y, z.
 */
using System.Runtime.InteropServices;

namespace BriteZa.SpaceMouse.Navigation3D
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Box
    {
        public Box(Point min, Point max)
        {
            Min = min;
            Max = max;
        }

        public Box(double[] box)
        {
            Min = new Point(box[0], box[1], box[2]);
            Max = new Point(box[3], box[4], box[5]);
        }

        public Point Min;
        public Point Max;
    }
}
