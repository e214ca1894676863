namespace Zenrovan
{
  /// <summary>
  /// IntializeMethod
  /// </summary>
  public enum InitializeMethod
  {
    /// <summary>
    /// During Awake()
    /// </summary>
    AWAKE,
    /// <summary>
    /// During Start()
    /// </summary>
    START,
    /// <summary>
    /// During OnEnable()
    /// </summary>
    ENABLE,
    /// <summary>
    /// Does not fire
    /// </summary>
    NONE
  }
}
