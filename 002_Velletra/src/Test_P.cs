/*
 * An empty Unity behaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class Test_P : MonoBehaviour
{
    
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
