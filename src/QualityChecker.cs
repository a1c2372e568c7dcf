/*
 * Holds materials with low- and high-quality textures; Start is empty.
 */
using UnityEngine;

public class QualityChecker : MonoBehaviour 
{
	public Material[] mats;
	public Texture2D[] texsLQ;
	public Texture2D[] texsHQ;

	void Start () {
	}

}
