/// <summary>
/// A tutorial laid out as steps over a panel's buttons (BildTutor).
/// </summary>
public interface ITutorialScheme
{
}
