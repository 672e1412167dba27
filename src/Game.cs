using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour {

	public void PlayAgain(){
		// Reloads the "Terrain" scene, which resets every object in it.
		Application.LoadLevel("Terrain");
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
