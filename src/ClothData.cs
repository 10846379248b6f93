/// <summary>
/// Template collection of clothing items whose ViewStats shows no stats and returns an empty array.
/// </summary>
public class ClothData : TemplateData<ClothInfo>
{
    public ClothData(int id, ClothInfo maxStats, params ClothInfo[] items)
    {
        Init(id, maxStats, items);
    }

    public override Stats[] ViewStats(ClothInfo info)
    {
        return new Stats[0];
    }
}
