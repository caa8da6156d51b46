/*
 * Five levels with implicit values, DEBUG=0 rising through NOLOG=4.
 */
namespace KBEngine
{
  	using UnityEngine; 

    public enum DEBUGLEVEL
    {
        DEBUG,
        INFO,
        WARNING,
        ERROR,
        NOLOG
    }
}
