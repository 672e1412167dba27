/*
 * Drives the bird's hunt. BeginHunt starts a timer, and while it runs Update launches repeated
 * straight dives through a point offset from the beetle, each 10% slower than the last. When the
 * timer runs out, CameraScript is asked to plan the next hunt and, unless the beetle is inside its
 * home, to play the catch.
 */
using UnityEngine;

public class Bird : MonoBehaviour {

	[SerializeField] Vector3 	baseOffset;
	[SerializeField] float 		baseSpeed;
	[SerializeField] float 		huntDuration;
	[SerializeField] int		diveCount;
	[SerializeField] Beetle 	beetle;
	[SerializeField] AudioSource 			audioSourceSing;
	[SerializeField] AudioSource 			audioSourceWing;
	[SerializeField] CameraScript cameraScript;

	public float huntTime;
	public float nextDive;

	float speed;

	bool diving;

	MeshRenderer mr;

	Vector3 diveVector;	// Direction of dive

	void Start () {
		mr = GetComponent<MeshRenderer>();
	}
	
	void Update ()
	{
		if (huntTime > 0 || diving)
		{
			huntTime -= Time.deltaTime;
			nextDive -= Time.deltaTime;

			// Start dive
			if (nextDive < 0 && !diving)
				StartDive();

			// update Dive
			if (diving)
				UpdateDive();

			// True only in the frame where huntTime crosses zero, so the end of the hunt fires
			// once even though Update keeps running while a dive finishes.
			if (huntTime < 0 && huntTime + Time.deltaTime >= 0){
				cameraScript.PlanHunt();
				if(!beetle.IsInsideHome()){
					EatBeetle();
				}
			}

		}
	}

	public void BeginHunt(){
		audioSourceSing.Play(20000);
		speed = baseSpeed;
		huntTime = huntDuration;
		nextDive = 0;
	}

	void EatBeetle(){
		cameraScript.Bird();
	}

	void StartDive()
	{
		float x = Random.Range(-1.0f, 1.0f);
		float z = Random.Range(-1.0f, 1.0f);

		diveVector = new Vector3(x, 0, z).normalized;
		audioSourceWing.Play((ulong)(huntTime * 500f));

		speed *= 0.9f;
		diving = true;

		transform.position = beetle.transform.position + baseOffset - diveVector * 30;
		transform.LookAt(transform.position + diveVector);
	}

	// Update dive, if distance has been exceeded, end dive
	void UpdateDive()
	{
		transform.position += diveVector * speed * Time.deltaTime;

		if((transform.position - (beetle.transform.position + baseOffset - diveVector * 30)).magnitude > 60)
		{
			EndDive();
		}
	}

	void EndDive()
	{
		diving = false;
		// Spreads the remaining dives over the remaining hunt time: with 6 s left and diveCount 3,
		// the next dive starts after 2 s.
		nextDive = huntTime / diveCount;
	}
}
