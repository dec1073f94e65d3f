/// <summary>
/// Colour of a beat and of the grid's dots; None is a rest. Sprite names are built from these names.
/// </summary>
public enum DotColour
{
	None,
	Blue,
	Green,
	Purple,
	Red
}
