 /*
  * Reads the pet's state property as an ePetState by parsing its text form, and announces state
  * changes with the old and new values.
  */
 using System;
using KBEngine;
public class PetState : Combat
{

    public PetState()
    {

    }

    public ePetState getState()
    {

        // Enum.Parse accepts either a member name or a numeric string, so a stored number parses
        // directly.
        return (ePetState)Enum.Parse(typeof(ePetState), getDefinedProperty("state").ToString());
    }

    public void set_state(object old)
    {
        Event.fireOut("set_state", this, old, getDefinedProperty("state"));
    }

    public void onAddBuffState(int state){}
    public void onDelBuffState(int state){}
}
