/*
 * Declares a framework component with no members of its own.
 */
using GameFramework;

namespace UnityGameFramework.Runtime
{
    public class CoroutineComponent : GameFrameworkComponent
    {
    }
}
