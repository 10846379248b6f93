/// <summary>
/// Declared only as the type of an unused field of AI_Givers.
/// </summary>
public class CharacterInfo
{
}
