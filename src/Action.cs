/*
 * Base asset for actions; the default GetActionProcess returns no process.
 */
using UnityEngine;

[System.Serializable]
public class Action : ScriptableObject
{
    public virtual ActionProcess GetActionProcess()
    {
        return null;
    }
}
