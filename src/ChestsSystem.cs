/*
 * Asks the server for chests through reqChests; the reply comes back in onReqChests, where any
 * nonzero code raises OnReceiveGiftFail with no arguments.
 */
using UnityEngine;
using KBEngine;

public class ChestsSystem : GameObj
{
    public ChestsSystem()
    {

    }

    //初始化回调
    public override void __init__()
    {
        base.__init__();

    }
  
    public void onReqChests(int code)
    {
        if(code!= 0)
        {
			KBEngine.Event.fireOut("OnReceiveGiftFail", new object[] {  });
        }
    }
    public  void reqChests()
    {

        baseCall("reqChests");
    }
}
