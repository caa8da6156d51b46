/*
 * None is explicitly 0, so Restart is 1 and Quit is 2.
 */
namespace UnityGameFramework.Runtime
{
    public enum ShutdownType
    {
        None = 0,
        Restart,
        Quit,
    }
}
