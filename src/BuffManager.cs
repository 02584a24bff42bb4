/*
 * Starts the buff component whose Type matches the requested id, and stops every running buff of a
 * different type on the same object.
 */
using UnityEngine;

public class BuffManager : MonoBehaviour
{ 
    BuffAtkup atkup;
    BuffBase[] buffs;

    public void buff(int type)
    {
        buffs = GetComponents<BuffBase>();
        int newType = -1;
        for(int i=0;i<buffs.Length;i++)
        {
            if(buffs[i].Type == type)
            {
                // If several components share the type, the last one found is started.
                newType = i;
            }
            else if(buffs[i].OnBuff)
            {
                buffs[i].stopBuff();
            }
        }
        // An unknown type starts nothing, but the other buffs have already been stopped.
        if (newType >= 0 && newType < buffs.Length)
        {
            buffs[newType].startBuff();
        }
    }
    public void stopAll()
    {
        buffs = GetComponents<BuffBase>();
        for (int i = 0; i < buffs.Length; i++)
        {
            buffs[i].stopBuff();
        }
    }
}
