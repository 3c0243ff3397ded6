namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's SiActionNodeType_t
    /// </summary>
    enum SiActionNodeType
    {
        ActionSet = 0,
        Category,
        Action,
    }
}
