namespace LANBEVIA
{
    /// <summary>
    /// Base of the missions that run once from start to their end (the side missions,
    /// OSM.OSMMissionTemplate); they are plain objects, made with new.
    /// </summary>
    public class OneShotMission
    {
    }
}
