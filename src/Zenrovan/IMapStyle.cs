/*
 * Declares an empty class named IMapStyle that has no members.
 */
namespace Zenrovan
{
    public class IMapStyle
    {
    }
}
