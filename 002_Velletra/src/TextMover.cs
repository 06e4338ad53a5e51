using UnityEngine;
using UnityEngine.UI;

public class TextMover : MonoBehaviour
{
    [SerializeField] private float speed = 30;

    // Update is called once per frame
    void Update()
    {
        GetDesktop(out float h, out float v);

        // Input is in axis units scaled to units per second. For example, full right input at
        // speed 30 and 60 fps moves 0.5 units per frame.
        transform.position += new Vector3(h, v) * speed * Time.deltaTime;
    }


    /// <summary>
    /// Only the first touch counts, and only while it is moving. Any other state gives zero, and
    /// the delta is in screen pixels.
    /// </summary>
    private void GetMobile(out float h, out float v)
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // This is a Drag Delta for the world space, when app open 
            if (touch.phase == TouchPhase.Moved)
            {
                var delta = Input.GetTouch(0).deltaPosition;
                h = delta.x;
                v = delta.y;
                return;
            }
        }

        h = v = 0;
    } 


    private void GetDesktop(out float h, out float v) 
    { 
        h = Input.GetAxis("Horizontal");
        v = Input.GetAxis("Vertical");
    }
}
