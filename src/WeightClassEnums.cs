/// <summary>
/// Eight men's weight classes, then five women's ones, each group from lightest to heaviest.
/// </summary>
public enum WeightClassEnums
{
	Flyweight,
	Bantamweight,
	Featherweight,
	Lightweight,
	Welterweight,
	Middleweight,
	LightHeavyweight,
	Heavyweight,
	AtomweightWomens,
	StrawweightWomens,
	FlyweightWomens,
	BantamweightWomens,
	FeatherweightWomens,
}
