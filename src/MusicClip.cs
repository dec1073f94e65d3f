/// <summary>
/// Songs, each loaded from Resources/Audio/Music by its name.
/// </summary>
public enum MusicClip
{
	Boogaloo,
	DanceTime,
	LeFunk,
	OuterJourney,
	SpaceVoyager
}
