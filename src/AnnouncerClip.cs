/// <summary>
/// Announcer lines, each loaded from Resources/Audio/Announcer by its name.
/// </summary>
public enum AnnouncerClip
{
	WelcomeToGrooveLines,
	YouGotTheBlues,
	YoureAGreenMachine,
	Purple,
	YouWereRedyForThatOne,
	Funktastic,
	Groovalicious,
	OhYeah,
	YoureFelineTheGroove,
	HangInThere,
	KeepTrying,
	LetsGo,
	MoveIt,
	Oooooh,
	PickUpThatBeat
}
