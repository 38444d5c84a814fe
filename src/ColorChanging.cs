/*
 * Cycles the object go through four colours forever using iTween. Each To method parses its colour
 * from a hex string and tweens go to it over fadeTime seconds with quartic easing. Each method
 * also names the next one as its oncomplete callback on this object, so the ToGreen call in Start
 * begins a loop: ToGreen, ToBlue, ToRed, ToPurple, then back to ToGreen.
 */
using UnityEngine;
using System.Collections;

public class ColorChanging : MonoBehaviour {
    Color colorStart = new Color();
    Color colorEnd = new Color();

    float minimum;
    

    float duration = 0.3f;
    float maximum = 200f;

    /// <summary>
    /// Must be assigned in the inspector. It is the object being tweened, while the completion
    /// callbacks go to this component's own object.
    /// </summary>
    public GameObject go ;

    /// <summary>
    /// Each colour step lasts fadeTime seconds, so one full cycle of four steps takes 4 × 0.8 = 3.2
    /// s at the default.
    /// </summary>
    public float fadeTime = 0.8f;
	// Use this for initialization
	void Start () {
        ToGreen();
	}

    /// <summary>
    /// 变绿
    /// </summary>
    void ToGreen()
    {
        Color color = new Color();
       // The success result of TryParseHtmlString is ignored.
       ColorUtility.TryParseHtmlString("#02FFFFFF", out color);

             Hashtable args = new Hashtable();
        args.Add("color", color);
        args.Add("time", fadeTime);
        args.Add("easetype", iTween.EaseType.easeInOutQuart);
        args.Add("oncomplete", "ToBlue");
        // iTween calls the oncomplete method by name on this object, so renaming any To method
        // breaks the loop.
        args.Add("oncompletetarget",this.gameObject);
        iTween.ColorTo(go, args);
    }
    /// <summary>
    /// 变蓝
    /// </summary>
    void ToBlue()
    {
       Color color = new Color();
       ColorUtility.TryParseHtmlString("#46A0FFFF", out color);

        Hashtable args = new Hashtable();
        args.Add("color", color);
        args.Add("time", fadeTime);
        args.Add("easetype", iTween.EaseType.easeInOutQuart);
        args.Add("oncomplete", "ToRed");
        args.Add("oncompletetarget", this.gameObject);
        iTween.ColorTo(go, args);
    }

    /// <summary>
    /// 变红
    /// </summary>
    void ToRed()
    {
        Color color = new Color();
        ColorUtility.TryParseHtmlString("#C7448BFF", out color);
        Hashtable args = new Hashtable();
        args.Add("color", color);
        args.Add("time", fadeTime);
        args.Add("easetype", iTween.EaseType.easeInOutQuart);
        args.Add("oncomplete", "ToPurple");
        args.Add("oncompletetarget", this.gameObject);
        iTween.ColorTo(go, args);
    }

    /// <summary>
    /// 变紫
    /// </summary>
    void ToPurple()
    {
        Color color = new Color();
        ColorUtility.TryParseHtmlString("#C674FDFF", out color);
        Hashtable args = new Hashtable();
        args.Add("color", color);
        args.Add("time", fadeTime);
        args.Add("easetype", iTween.EaseType.easeInOutQuart);
        // Pointing back to ToGreen is what makes the cycle repeat without end.
        args.Add("oncomplete", "ToGreen");
        args.Add("oncompletetarget", this.gameObject);
        iTween.ColorTo(go, args);
    }
}
