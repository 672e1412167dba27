using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Beetle : MonoBehaviour {

	public Home m_Home;
	public Fader m_Fader;
	public float m_Speed;
	// How near the ball's centre the beetle must be to grab or build it.
	public float m_Reach;

	bool m_Dead;

	void Update () {
		if(m_Dead){
			return;
		}
		Vector3 move = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0, CrossPlatformInputManager.GetAxis("Vertical"));
		transform.position += move * m_Speed * Time.deltaTime;

		bool nearHome = (transform.position - m_Home.transform.position).magnitude < m_Reach;
		if(nearHome && CrossPlatformInputManager.GetButton("Grab")){
			m_Home.Grab();
			m_Home.Push(move);
		}else{
			m_Home.Release();
		}
		if(nearHome && CrossPlatformInputManager.GetButtonUp("Build")){
			m_Home.Build();
		}
	}

	// True while the beetle's centre lies within the ball.
	public bool IsInsideHome(){
		return (transform.position - m_Home.transform.position).magnitude < m_Home.transform.localScale.x / 2f;
	}

	// Turns to face the ball, level with the ground.
	public void RotateToHome(){
		Vector3 target = m_Home.transform.position;
		target.y = transform.position.y;
		transform.LookAt(target);
	}

	// Starving and the bird can both call it; it dies only once.
	public void Die(){
		if(m_Dead){
			return;
		}
		m_Dead = true;
		m_Home.Release();
		m_Fader.FadeBlack();
	}
}
