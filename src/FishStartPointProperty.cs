/*
 * FishController reads only the sign of FishMoveDir.x to pick a fish's direction.
 */
using UnityEngine;

public class FishStartPointProperty : MonoBehaviour {

	public Vector3 FishMoveDir;
	public float FishMoveSpeed;
}
