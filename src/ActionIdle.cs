/*
 * An action that never finishes on its own; callers can share the static instance.
 */
using UnityEngine;
using MapEditor;

public class ActionIdle : ActionBase
{
    public ActionIdle()        
    {
    }
    static public ActionIdle actionIdle = new ActionIdle();

    public override bool DoAction()
    {
        return true;
    }
}
