/*
 * Tags the image source in SiImage; the values run from None at 0 to Glyph at 4.
 */
namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// navlib's SiImageType_t
    /// </summary>
    enum SiImageType
    {
        None = 0,
        ImageFile,
        ResourceFile,
        Image,
        Glyph,
    }
}
