/*
 * Names the kinds of value a navlib property can carry, numbered in declaration order from zero
 * for Unknown.
 */
namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's property types (propertyType_t)
    /// </summary>
    enum ValueType
    {
        Unknown = 0,
        Bool,
        Int,
        Float,
        Double,
        Point,
        Vector,
        Plane,
        Box,
        Frustum,
        Matrix,
        ActionNodes,
        String,
        CString,
        ImageArray,
    }
}
