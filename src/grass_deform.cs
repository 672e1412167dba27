/*
 * Every LateUpdate, in the editor too, writes the player and home world positions into the
 * material's shader vectors named by Pos and HPos, logging an error for a missing transform.
 */
using UnityEngine;
[ExecuteInEditMode]
public class grass_deform : MonoBehaviour
{
    public Material mat;
    public Transform player;
    public Transform home;

    public string Pos = "Player_Position";
    public string HPos = "Home_Position";


	void LateUpdate ()
    {
        if (player != null)
        {
			mat.SetVector(Pos, player.position);
        }
        else
            Debug.LogError("No P fo Grass deform");

		if (home != null)
		{
			mat.SetVector(HPos, home.position);
		}
		else
			Debug.LogError("FOF");
        
    }

	void Start ()
	{
	}

	void Update ()
	{
	}
    
}
