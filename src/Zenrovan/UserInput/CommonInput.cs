/*
 * Input names that the input sources share.
 */
namespace Zenrovan.UserInput
{
    public static class CommonInput
    {
        /// <summary> The fire buttons, one for each of the first touches </summary>
        public static readonly string[] fireKeys = { "Fire1", "Fire2", "Fire3" };
    }
}
