namespace Zenrovan.SceneUtility
{
  /// <summary>
  /// IScene represents the interface for any scene loading objects
  /// </summary>
  public interface ISceneLoader
  {
    /// <summary>
    /// List all scenes related to this scene
    /// </summary>
    string[] LoadingScenes { get; }

    /// <summary>
    /// start our scene load
    /// </summary>
    void Load();
  }
}
