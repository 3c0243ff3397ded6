/*
 * Converts each supported type into a Value and back, expecting an equal result, and checks that
 * casting a Value to a type it does not hold throws.
 */
using Xunit;

namespace BriteZa.SpaceMouse.Navigation3D.Tests
{
    public class ValueTests
    {
        [Fact]
        public void ValuesComeBackUnchanged()
        {
            var point = new Point(1, 2, 3);
            var vector = new Vector(4, 5, 6);
            var plane = new Plane(0, 0, 1, -2);
            var matrix = new Matrix(new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });
            var frustum = new Frustum(-1, 1, -2, 2, 0.5, 100);

            Assert.True((bool)(Value)true);
            Assert.False((bool)(Value)false);
            Assert.Equal(-42, (int)(Value)(-42));
            Assert.Equal(2.5, (double)(Value)2.5);
            Assert.Equal("größe", (string)(Value)"größe");
            Assert.Equal(point, (Point)(Value)point);
            Assert.Equal(vector, (Vector)(Value)vector);
            Assert.Equal(plane, (Plane)(Value)plane);
            Assert.Equal(matrix, (Matrix)(Value)matrix);
            Assert.Equal(frustum, (Frustum)(Value)frustum);

            // The Value holds a matrix, so the string conversion fails with InvalidCastException
            // instead of returning text.
            Assert.Throws<InvalidCastException>(() => (string)(Value)matrix);
        }
    }
}
