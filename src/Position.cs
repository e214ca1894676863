/// <summary>
/// Screen placement options: middle, bottom, and a second bottom variant.
/// </summary>
public enum Position
{
	Middle,
	Bottom,
  Bottom02
}
