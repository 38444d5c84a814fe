/*
 * On start, centres the view on the child named role_ followed by the current role id.
 */
using UnityEngine;

public class CurRoleCenter : MonoBehaviour {
	void Start () {
		Transform curRoleTran = gameObject.transform.FindChild ("role_" +Singleton<UserData>.Instance.CurrentRoleId);
		gameObject.GetComponent<UICenterOnChild> ().CenterOn (curRoleTran);
	}
	
}
