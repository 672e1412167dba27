/*
 * Raises the hunger level by one every m_GetHungryTime seconds and ends the game at the maximum by
 * killing the beetle. Releasing the Eat button near the home lowers hunger by one and shrinks the
 * home by 0.1 per axis, trading ball size for food.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class HungerController : MonoBehaviour {

	public int m_MaxHungerLevel;
	public float m_GetHungryTime;

	public float m_CanEatDistance;

	public Text m_HungerBar;
	public Image m_CanEatIndicator;

	int m_HungerLevel = 0;
	float m_LastHungerIncreaseTime = 0;

	Home m_Home;
	Beetle m_Beetle;

	bool m_Active = true;
	
	void Start () {
		m_Beetle = FindObjectOfType<Beetle>();
		m_Home = FindObjectOfType<Home>();
		// Counts from the scene's start, also after a reload.
		m_LastHungerIncreaseTime = Time.time;
		UpdateHungerBar();
	}
	
	// Update is called once per frame
	void Update () {
		// m_Active stops hunger from rising again once the game is over.
		if(m_Active && Time.time > m_LastHungerIncreaseTime + m_GetHungryTime){
			m_LastHungerIncreaseTime = Time.time;
			m_HungerLevel++;
			UpdateHungerBar();
			if(m_HungerLevel >= m_MaxHungerLevel){
				GameOver();
			}
		}
		UpdateCanEatIndicator();
        if (CrossPlatformInputManager.GetButtonUp("Eat") && CanEat())
		{
			Eat();
		}
	}
	
	void UpdateHungerBar(){
		m_HungerBar.text = m_HungerLevel.ToString() + "/" + m_MaxHungerLevel.ToString();
	}

	void UpdateCanEatIndicator(){
		m_CanEatIndicator.gameObject.SetActive(CanEat());
	}
	void GameOver(){
		m_Active = false;
		m_Beetle.Die();
	}

	bool CanEat(){
		Vector3 b = m_Beetle.transform.position;
		Vector3 h = m_Home.transform.position;
		return (b - h).magnitude < m_CanEatDistance;

	}
	void Eat(){
		// Eating needs hunger above zero and a home still larger than its minimum size; otherwise
		// the press does nothing.
		if(m_HungerLevel > 0 && m_Home.transform.localScale.x > m_Home.m_minSize){
			m_HungerLevel--;
			UpdateHungerBar();
            m_Home.transform.localScale += new Vector3(-0.1f, -0.1f, -0.1f);
			m_Home.UpdateMass();
		}
	}
}
