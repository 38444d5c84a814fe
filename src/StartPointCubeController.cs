/*
 * When the character cube leaves this start platform, the platform eases 2 units along negative z
 * over one second.
 */
using System;
using UnityEngine;
using System.Collections;

public class StartPointCubeController:MonoBehaviour
{
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag.Equals("CharacterCube"))
        {
            Hashtable ht = new Hashtable();
            ht.Add("amount", new Vector3(0, 0, -2));
            ht.Add("time", 1);
            ht.Add("easetype", iTween.EaseType.easeInOutQuart);
            iTween.MoveAdd(gameObject, ht);
            // The 3-second delay lets the 1-second slide finish first.
            Destroy(gameObject,3f);
        }
    }
}
