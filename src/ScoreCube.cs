/*
 * Runs a collectible crystal that pulses its colour and adds one crystal to the shared UserData
 * count when the character cube enters its trigger, showing the new total on the UI label. From 5
 * seconds after start it checks every second how far the crystal has moved and removes it once it
 * has drifted too far.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScoreCube : MonoBehaviour
{
    public GameObject GoEffect;
    private UIManager uiManager;
    private Vector3 startPoint;
    Achievement ACH = new Achievement();
    void Start()
    {
        startPoint = transform.position;
        uiManager = GameObject.Find("UI Root").GetComponentInChildren<UIManager>();
        Hashtable ht = new Hashtable();
        // This colour is 150/255 ≈ 0.59 red with full green, and with pingPong the cube swings
        // between its own colour and this one every 0.4 seconds.
        ht.Add("color", new Color(150 / 255f, 1f, 0f));
        ht.Add("time", 0.4f);
        ht.Add("easetype", iTween.EaseType.easeInOutQuart);
        ht.Add("looptype", iTween.LoopType.pingPong);
        iTween.ColorTo(gameObject,ht);
        InvokeRepeating("destroySelf", 5, 1);
    }
    private void destroySelf()
    {
        // Only x is measured, so a start x of 0 and a current x of -5.2 gives 5.2 > 5 and destroys
        // the crystal.
        if (Mathf.Abs(transform.position.x - startPoint.x) > 5)
        {
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("CharacterCube"))
        {
            AudioManager.PlayCrystalEffect("PointGet");
            GameObject effInstan = Instantiate(GoEffect, transform.position + new Vector3(0, 0, 0.05f), transform.rotation) as GameObject;
            Singleton<UserData>.Instance.CrystalCount++;
            uiManager.daoJuNumLable.text = Singleton<UserData>.Instance.CrystalCount.ToString();
            // The effect is kept for one second, while the crystal itself is removed at once.
            Destroy(effInstan, 1f);
            Destroy(gameObject);
        }
    }
}
