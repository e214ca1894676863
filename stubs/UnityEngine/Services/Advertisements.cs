// Stand-in for UnityEngine.Advertisements (Unity Ads): the result type of an ad; no ad is ever shown.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
