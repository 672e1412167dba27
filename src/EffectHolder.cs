using UnityEngine;

public class EffectHolder : MonoBehaviour {

	[SerializeField] GameObject target;
	[SerializeField] Vector3 offset;

	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The offset scales with half the target's x scale, so it stays at the same spot on the
		// target as it grows.
		transform.position = target.transform.position + offset * target.transform.localScale.x / 2f;
	}
}
