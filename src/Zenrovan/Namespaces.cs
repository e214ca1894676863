/*
 * Namespaces that files import before any of their types exist.
 */
namespace Zenrovan.Variables
{
}

namespace Zenrovan.Localization
{
}

namespace Zenrovan.Notification.Status
{
}

namespace Zenrovan.FauxPhysics.Events
{
}

namespace Zenrovan.Extensions
{
}
