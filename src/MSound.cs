/*
 * The volume that sound effects play at (0..1), set from the sound settings.
 */
public static class MSound
{
	public static float volume = 1f;
}
