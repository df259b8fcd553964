/*
 * Writes the version, the bundle code in parentheses and the quality level, such as Q2, into this
 * object's TextMesh.
 */
using UnityEngine;

public class VersionDisplay : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		GetComponent<TextMesh>().text = "v" + PublishSettingsController.publishingPlatform.applicationVersion + " (" + PublishSettingsController.publishingPlatform.bundleCodeVersion + ") Q" + QualitySettings.GetQualityLevel().ToString();
	}
}
