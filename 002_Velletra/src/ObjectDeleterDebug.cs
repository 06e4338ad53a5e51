using System.Collections;
using UnityEngine;

public class ObjectDeleterDebug : MonoBehaviour{
    // Start is called before the first frame update
    void Start() {
        StartCoroutine(waitDestroyObj());
    }
    IEnumerator waitDestroyObj(){
        // Destroys this object twenty seconds of scaled game time after Start, so pausing time
        // scale delays it.
        yield return new WaitForSeconds(20);
        Destroy(gameObject);
    }
}
