/*
 * Runs once at startup. It keeps its GameObject across scene loads and initializes the singletons
 * in a fixed order before starting the platform SDK.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
	private void Awake ()
	{
		DontDestroyOnLoad(this.gameObject);

		GlobalManager.GlobalCurrentGameState = GameState.None;

		Singleton<CubeGenerator>.Instance.Init();
		// UserData must come before RoleManager, which reads unlocked ids while parsing.
		// PurchaseManager must follow the role, crystal and role gift-bag managers, whose lists it
		// merges.
		Singleton<UserData>.Instance.Init();
		Singleton<LanguageManager>.Instance.Init();
		Singleton<CrystalManager>.Instance.Init();
		Singleton<GiftBagManager>.Instance.Init ();
		Singleton<RoleManager>.Instance.Init ();
		Singleton<RoleGiftBagManager>.Instance.Init ();
		Singleton<PurchaseManager>.Instance.Init ();
		
		GoolglePlaySDK.Instance().Init();
		GoolglePlaySDK.Instance().Authenticate();

		Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
	}
}
