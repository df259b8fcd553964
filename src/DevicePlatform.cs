/*
 * Static check that returns true when the running player is one of the listed mobile or handheld
 * platforms.
 */
using UnityEngine;

public class DevicePlatform : MonoBehaviour {

	public static bool IsMobile()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.BlackBerryPlayer || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.TizenPlayer || Application.platform == RuntimePlatform.WP8Player;
	}
}
