/*
 * Declares a framework component with an empty constructor and no members.
 */
using FairyGUI;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public class LuaComponent : GameFrameworkComponent
    {


        public LuaComponent()
        {

          
        }
        
    }
}
