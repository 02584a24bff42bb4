using UnityEngine;

public class NPCManager : MonoBehaviour
{
    int npcState;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
