/// <summary>
/// Enumerates eight equipment kinds, valued zero through seven in declaration order, Hand first.
/// </summary>
public enum Equipment
{
	Hand,
	Newspaper,
	Ruler,
	Scratching,
	Baseball,
	Broom,
	Table,
	Washing
}
