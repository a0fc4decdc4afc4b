using UnityEngine;

// Component that parts_pos_mov and parts_stalker look up by name and hand the followed position.
public class Move : MonoBehaviour {
	public Vector3 trigger;
}
