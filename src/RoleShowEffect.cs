/*
 * Trigger on the role showcase. When a role item enters it, the role's model is enlarged and the
 * UIManager labels and buttons are filled for that role; when the item leaves, the model shrinks
 * back. It also records the role under the trigger in GlobalManager.OnClickRoleID.
 */
using UnityEngine;
using System.Collections;

public class RoleShowEffect : MonoBehaviour
{
	private UIManager uiManager;
	
	private ShopItemProp sp;

	void Start ()
	{
		uiManager = GameObject.Find ("UI Root").GetComponentInChildren<UIManager> ();

	}
	
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag.Equals ("roleItem")) 
		{			
			AudioManager.PlayAudioEffect ("CharacterSelect");
			Hashtable ht = new Hashtable(); 
			
			ht.Add("scale",new Vector3(3200, 3200, 3200));
			ht.Add("time",0.2f);
			ht.Add("easetype",iTween.EaseType.easeInOutQuart);
			// Scales the item's first child from the resting 2000 to 3200 over 0.2 s;
			// OnTriggerExit scales it back to 2000.
			iTween.ScaleTo(col.transform.GetChild(0).gameObject,ht);

			// The first child's name must be the role Id as an integer string, otherwise int.Parse
			// throws.
			int roleID = int.Parse(col.transform.GetChild(0).name);
			RoleProp role = Singleton<RoleManager>.Instance.getRole(roleID);
			// role.Name is a language key, so the label shows its localized text, or an empty
			// string when the key is missing.
			uiManager.RoleShowRoleName.text = Singleton<LanguageManager>.Instance.getValue(role.Name);
			// Both counts drop one role, so 3 unlocked out of 10 displays "2  /  9".
			uiManager.RoleShowRoleHaveRole.text = (Singleton<RoleManager>.Instance.UnlockedRoleCount()-1) + "  /  " + (Singleton<RoleManager>.Instance.RoleList.Count-1);
			string unitCurrency = string.Empty;
			// PriceType 1 shows ¥ and any other value shows $, so PriceType 0 with price 0.99
			// gives "$ 0.99".
			if (role.PriceType == 1)
			{
				unitCurrency = "¥";
			} else {
				unitCurrency = "$";
			}		
			uiManager.Bu_RoleShowGouMai.transform.GetChild (0).GetComponent<UILabel> ().trueTypeFont = Singleton<LanguageManager>.Instance.getFont ();
			uiManager.Bu_RoleShowGouMai.transform.GetChild (0).GetComponent<UILabel> ().text = unitCurrency + " " + role.Price;
			
			// An unlocked role shows only the start button; a locked role shows the lock marker
			// and the buy button instead.
			if(role.IsUnlocked)
			{
				uiManager.RoleShowJiaSuo.gameObject.SetActive(false);
				uiManager.Bu_RoleShowGouMai.gameObject.SetActive(false);
				uiManager.Bu_RoleShowStartGame.gameObject.SetActive(true);
			}
			else
			{
				uiManager.RoleShowJiaSuo.gameObject.SetActive(true);
				uiManager.Bu_RoleShowGouMai.gameObject.SetActive(true);
				uiManager.Bu_RoleShowStartGame.gameObject.SetActive(false);
			}
			
			// Stored on every entry, so the last role to enter the trigger is the current choice.
			GlobalManager.OnClickRoleID = roleID;
		}
	}
	
	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.tag.Equals ("roleItem")) 
		{
			Hashtable ht = new Hashtable(); 
			ht.Add("scale",new Vector3(2000, 2000, 2000));
			ht.Add("time",0.2f);
			ht.Add("easetype",iTween.EaseType.easeInOutQuart);
			iTween.ScaleTo(col.transform.GetChild(0).gameObject,ht);
		}
	}
}
