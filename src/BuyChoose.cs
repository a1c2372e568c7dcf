/*
 * Holds a texture array and runs checkInApp once at start.
 */
using UnityEngine;

public class BuyChoose : MonoBehaviour {

	public Texture[] tex;

	void Start (){
		checkInApp();
	}

	public void checkInApp()
	{
	}

	void Update () {
		
	}
}
