/*
 * Disables the first AudioListener found in the scene, checking each frame while remove is set,
 * and does nothing more after one is found.
 */
using UnityEngine;

public class RemoveAudioListerFromScene : MonoBehaviour
{

    bool alreadyRemoved;
    public bool remove = true;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        if (remove)
        {
            if (alreadyRemoved)
                return;

            AudioListener listener = FindObjectOfType<AudioListener>();
            if (listener != null)
            {
                listener.enabled = false;
                alreadyRemoved = true;
            }
        }

    }
}
