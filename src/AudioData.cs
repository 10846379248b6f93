/// <summary>
/// Settings of one sound to play: its flags, its volume, and how long it lasts (negative: the clip's
/// length, or for ever when looped).
/// </summary>
public class AudioData {
	public AudioFlags Flags;
	public float Volume = 1f;
	public float LifeTime = -1f;
}
