/*
 * Relays buff add and remove notifications from the server as events, passing this pet along with
 * the buff's serial and id.
 */
using System;

public class PetBuffManager:PetState
{
    public PetBuffManager()
    {

    }
    public void onAddBuff(UInt64 serial, int buffId)
    {
        KBEngine.Event.fireOut("onAddBuff", this, serial, buffId);
    }
    public void onRemoveBuff(UInt64 serial, int buffId)
    {
        KBEngine.Event.fireOut("onRemoveBuff", this, serial, buffId);
    }
}
