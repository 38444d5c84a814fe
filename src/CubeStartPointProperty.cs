/*
 * Per-point data; CubeRoadGroupController copies CubeMoveDir into each lane it builds.
 */
using UnityEngine;

public class CubeStartPointProperty : MonoBehaviour {
	public Vector3 CubeMoveDir;
	public float CubeMoveSpeed;
}
