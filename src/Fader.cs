/*
 * Fades a full-screen Image in. Each FadeWhite or FadeBlack call runs a fade of m_FadeTime seconds
 * that raises alpha by about m_FadeLimit in white or black, starting from the current alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour {
	
	public float m_FadeTime;
	public float m_FadeLimit;
	
	float m_CurFadeTime = 0;
	bool m_FadeWhite = true;
	
	Image m_Image;
	
	// Use this for initialization
	void Start () {
		m_Image = GetComponent<Image>();
		m_Image.color = new Color(1,1,1,0);
	}
	
	public void FadeWhite(){
		m_CurFadeTime = m_FadeTime;
		m_FadeWhite = true;
	}
	
	public void FadeBlack(){
		m_CurFadeTime = m_FadeTime;
		m_FadeWhite = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_CurFadeTime > 0){
			float alpha = m_Image.color.a;
			alpha += m_FadeLimit * (Time.deltaTime / m_FadeTime);
			m_CurFadeTime -= Time.deltaTime;
			if(m_FadeWhite){
				m_Image.color = new Color(1,1,1, alpha) ;
			}else{
				m_Image.color = new Color(0,0,0, alpha) ;
			}
		}
	}
}
