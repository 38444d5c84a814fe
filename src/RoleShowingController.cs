/*
 * Watches for a single finger dragging and stores the horizontal drag distance as text, rightward
 * moves over 10 pixels in msg1 and leftward ones in msg2, and sets up a red, 40-point text style
 * when it starts.
 */
using UnityEngine;

public class RoleShowingController:MonoBehaviour
{
    private Touch touch;
    private string msg1;
    private string msg2;
    private string msg3;
    private GUIStyle style;
    void Start()
    {
        style = new GUIStyle();
        style.fontSize = 40;
        style.normal.textColor = Color.red;
    }
    void Update()
    {

        // Touches with two or more fingers are ignored, so only one-finger drags update the
        // messages.
        if (Input.touchCount==1)
        {
            touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                if (touch.deltaPosition.x>10)
                {
                    msg1 = touch.deltaPosition.x.ToString();
                }
                if (touch.deltaPosition.x<-10)
                {
                    msg2 = touch.deltaPosition.x.ToString();
                }
            }
        }

    }
}
