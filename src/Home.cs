/*
 * Models the pushed ball as a Rigidbody. Its size wears down with the distance it travels each
 * physics step, Build makes it grow, and its mass follows its scale.
 */
using UnityEngine;

public class Home : MonoBehaviour {

	[SerializeField] Beetle m_Beetle;

	public float m_ReduceByFrictionFactor;
	public float m_minSize;
	public float m_BuildFactor;

	ParticleSystem piecesOfShit;
	
	Rigidbody m_Rigidbody;
	
	Vector3 m_OldPosition;
	
	bool m_Grabbed;
	
	// Use this for initialization
	void Start () {
		
		m_Rigidbody = GetComponent<Rigidbody>();
		m_OldPosition = transform.position;
	}
	
	void FixedUpdate () 
	{	
		if(transform.localScale.x > m_minSize && m_OldPosition != transform.position){
			
			float reduceFactor = (m_OldPosition - transform.position).magnitude * m_ReduceByFrictionFactor;
			
			transform.localScale += new Vector3(-reduceFactor, -reduceFactor, -reduceFactor);
			UpdateMass();
		}
		m_OldPosition = transform.position;
		
		if(m_Grabbed){
			m_Beetle.RotateToHome();
		}
	}
	
	public void Push(Vector3 move){
		// Multiplying by mass makes the result independent of size, so the push alone accelerates
		// the ball by move times 3.
		m_Rigidbody.AddForce(move * m_Rigidbody.mass * 3, ForceMode.Force);
	}
	public void Grab(){
		m_Grabbed = true;
	}
	public void Release(){
		m_Grabbed = false;
	}
	public void Build(){
		transform.localScale += new Vector3(m_BuildFactor,m_BuildFactor,m_BuildFactor);
		UpdateMass();
	}
	
	public void UpdateMass(){
		// Mass grows with the cube of scale: a scale of 0.2 gives 1.25, and 0.4 gives 10.
		m_Rigidbody.mass = Mathf.Pow(transform.localScale.x / 0.2f,3) * 1.25f;
	}
	
}
