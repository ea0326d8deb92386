/// <summary>
/// Three modes are numbered 0 to 2, with Base as 0, the default value.
/// </summary>
public enum ComposeSelectMode
{
	Base,
	Material,
	HeroInfo
}
