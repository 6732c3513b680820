/*
 * Base action: StartAction runs once, then DoAction and OnGUI return true while the action should
 * continue.
 */
using UnityEngine;
using MapEditor;

public class ActionBase
{
    public ActionBase()
    {
    }
    public virtual void StartAction()
    {
    }
    public virtual bool DoAction()
    {
        return true;
    }
    public virtual bool OnGUI()
    {
        return true;
    }
    public virtual void EndAction()
    {
    }
}
