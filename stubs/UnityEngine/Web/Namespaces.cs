// Stand-in for UnityEngine.Analytics and UnityEngine.Assertions: the game only names these
// namespaces in using lines, so each holds just an internal placeholder type.
namespace UnityEngine.Analytics
{
    internal static class AnalyticsPlaceholder
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class AssertionsPlaceholder
    {
    }
}
