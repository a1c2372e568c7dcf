/*
 * Keeps one settings carrier across scene loads. instance returns the first DontDestroy found and,
 * when none exists, creates a GameObject named INSTANCE holding one.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	public int textureID;
    public float camVolume = 1;
	void Awake () 
	{
		DontDestroyOnLoad (this);
	}
	public static DontDestroy instance
	{
		get
		{
			var oInstances = FindObjectsOfType(typeof(DontDestroy)) as DontDestroy[];
			if(oInstances.Length == 0) {
				GameObject go = new GameObject("INSTANCE");
				DontDestroy t = go.AddComponent<DontDestroy>();
				return t;
			}
			else
			{
				return oInstances[0];
			}
		}
	}
}
