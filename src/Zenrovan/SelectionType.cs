namespace Zenrovan
{
  /// <summary>
  /// represents how we get our list of objects to work with
  /// </summary>
  public enum SelectionType
  {
    /// <summary>
    /// objects are already selected
    /// </summary>
    SELECTED,
    /// <summary>
    /// use children of object
    /// </summary>
    CHILDREN,
    /// <summary>
    /// use all children of object
    /// </summary>
    HIERARCHY
  }
}
