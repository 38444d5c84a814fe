/*
 * Makes an object drift endlessly around its starting spot. floating and movetoOrientPos call each
 * other through iTween's oncomplete callback, so the object takes turns moving linearly to a
 * random nearby point and returning to the position saved in Start.
 */
using System;
using UnityEngine;
using System.Collections;

public class SeaFloating : MonoBehaviour
{
    private Vector3 orientPos;
    private float xOffset;
    private float yOffset;
    private float zOffset;
    private int[] signs = { 1, -1 };
    void Start()
    {
        orientPos = transform.position;
        floating();
    }
    private void floating()
    {
        Hashtable ht = new Hashtable();
        // Offsets are measured from the current position, which is the saved start after each
        // return. Here x and z shift 0.3 to 0.6 either way, so 0.45 with sign -1 moves 0.45 left,
        // while y only rises by up to 0.05.
        xOffset = transform.position.x + UnityEngine.Random.Range(0.3f, 0.6f) * signs[UnityEngine.Random.Range(0, 2)];
        yOffset = transform.position.y + UnityEngine.Random.Range(0f, 0.05f);
        zOffset = transform.position.z + UnityEngine.Random.Range(0.3f, 0.6f) * signs[UnityEngine.Random.Range(0, 2)];
        ht.Add("position", new Vector3(xOffset, yOffset, zOffset));
        // The int overload of Range returns whole seconds from 4 to 9, never 10.
        ht.Add("time", UnityEngine.Random.Range(4, 10));
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("delay", UnityEngine.Random.Range(0.3f, 0.5f));
        ht.Add("oncomplete", "movetoOrientPos");
        ht.Add("oncompletetarget", gameObject);
        iTween.MoveTo(gameObject, ht);
    }
    private void movetoOrientPos()
    {
        Hashtable ht = new Hashtable();
        ht.Add("position", orientPos);
        ht.Add("time", UnityEngine.Random.Range(4, 10));
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("delay", UnityEngine.Random.Range(0.3f, 0.5f));
        // The callback is looked up by this name, so renaming floating breaks the loop.
        ht.Add("oncomplete", "floating");
        ht.Add("oncompletetarget", gameObject);
        iTween.MoveTo(gameObject, ht);
    }

}
