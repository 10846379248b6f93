/// <summary>
/// Where ImgViewScr puts an image: the value is the index into ImgViewScr.Places.
/// </summary>
public enum ImageViewerPlace
{
    BeforeGamePanel = 0
}
