/// <summary>
/// Music intensity levels handed to MusicManager.SetIntensity.
/// </summary>
public static class MusicState
{
	public const int Training2 = 2;
}
