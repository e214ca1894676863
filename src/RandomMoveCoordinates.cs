/// <summary>
/// Which axes random movement may use: none, one plane, or all three.
/// </summary>
public enum RandomMoveCoordinates
{
  None,
  XY,
  XZ,
  YZ,
  XYZ
}
