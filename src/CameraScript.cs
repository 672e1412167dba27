/*
 * Keeps the camera orbiting the beetle and schedules the bird. A countdown, which H skips, calls
 * Bird.BeginHunt, and PlanHunt rearms it to 20–40 s. Bird() plays a 0.4 s sprite pass that hides
 * the beetle halfway through and calls Beetle.Die once dieTimer runs out. Mouse input changes the
 * orbit angles in LateUpdate, and these take effect at the next Update's ApplyRotation.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	[Range(0.01f,1f)]
	[SerializeField] float		SmoothFactor = 0.5f;
	[SerializeField] Transform	BeetleTransform;
	[SerializeField] Vector3 	BaseOffset;
	[SerializeField] bool 		LookAtBeetle;
	[SerializeField] bool 		RotateAroundBeetle = true;
	[SerializeField] Vector2 	RotationSpeed;
	[SerializeField] float 		timeToHunt = 30;
	[SerializeField] GameObject birdSprite;
	[SerializeField] Bird		birdHunter;
	[SerializeField] float		MinAngleY;
	[SerializeField] float		MaxAngleY;

	Vector3 mOffset;
	Vector2 mRotation;
	float	mCameraAngle;

	float bird;

	float dieTimer = 5;
	bool dead;

	// Use this for initialization
	void Start () {
		mRotation = new Vector2(0,45f);
		ApplyRotation();
	}

	public void PlanHunt(){
		timeToHunt = Random.Range(20f, 40f);
	}
	
	// Update is called once per frame
	void Update () {
		if(timeToHunt > 0){
			if(Input.GetKey(KeyCode.H)){
				timeToHunt = 0;
			}
			timeToHunt -= Time.deltaTime;
			if(timeToHunt <= 0){
				birdHunter.BeginHunt();
			}
		}
		ApplyRotation();
		if(bird > 0){
			if(bird >= 0.2f && bird - Time.deltaTime < 0.2f){
				dead = true;
				BeetleTransform.gameObject.SetActive(false);
			}
			bird -= Time.deltaTime;
			// Slides the sprite from 8 units left at bird = 0.4, through the centre at 0.2, to 8
			// units right at 0.
			birdSprite.transform.localPosition = Vector3.forward + Vector3.left * (bird - 0.2f) * 40;

		}
		if(dead){
			dieTimer -= Time.deltaTime;
			if(dieTimer < 0){
				dead = false;
				BeetleTransform.gameObject.GetComponent<Beetle>().Die();
			}
		}
	}

	void LateUpdate () {
        if (RotateAroundBeetle)
        {
            mRotation.y = Mathf.Clamp(mRotation.y + Input.GetAxis("Mouse Y") * RotationSpeed.y, MinAngleY, MaxAngleY);
            mRotation.x += Input.GetAxis("Mouse X") * RotationSpeed.x;

			RaycastHit hit;
			// Casts 2 units from the beetle toward the camera. If something other than the object
			// named Home is hit, the camera moves to just above the hit point, overriding the
			// orbit position set in Update.
			if (Physics.Raycast(BeetleTransform.position, transform.TransformDirection(Vector3.back), out hit, 2))
			{
				if(hit.collider.gameObject.name != "Home"){
					transform.position = hit.point + Vector3.up * 0.04f;
				}
			}
        }

	}

	void ApplyRotation()
	{
		Quaternion rotation1 = Quaternion.AngleAxis(mRotation.x, Vector3.up);
		Quaternion rotation2 = Quaternion.AngleAxis(mRotation.y, Vector3.right);
		mOffset = rotation1*rotation2 * BaseOffset;
		
		transform.position		= BeetleTransform.transform.position + mOffset;
		transform.rotation		= rotation1*rotation2;
	}

	public void Bird(){
		bird = 0.4f;
	}
}
