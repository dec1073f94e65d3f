/// <summary>
/// Sound effects, each loaded from Resources/Audio/Sounds by its name; a beat's sound is "Sound" plus its
/// colour.
/// </summary>
public enum SoundClip
{
	SoundMiss,
	DoorSlam,
	SoundBlue,
	SoundGreen,
	SoundPurple,
	SoundRed
}
