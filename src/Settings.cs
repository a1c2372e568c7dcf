using UnityEngine;

/// <summary>
/// 	Settings for this game.
/// </summary>

public class Settings : MonoBehaviour
{
	/// <summary>
	///     which character had been used?
	/// </summary>
	public static int choosenChar = 0;

	/// <summary>
	/// Indicates that this game is bought from Inapp
	/// </summary>
	public static bool isInAppDone = false;

	/// <summary>
	/// Indicates that facebook like button is tapped
	/// </summary>
	public static bool fbLike = false;
	
	/// <summary>
	/// Indicates that facebook share button is tapped
	/// </summary>
	public static bool fbShare = false;
}
