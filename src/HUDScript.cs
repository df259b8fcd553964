/*
 * Base for HUD components: Start calls the subclass init, and alreadyInited lets it run once.
 */
using UnityEngine;

public abstract class HUDScript : MonoBehaviour{

	[HideInInspector]
    private bool inited = false;
    void Start(){
        init();
    }

    public abstract void init();

    public bool alreadyInited() {
        bool returnValue = inited;
        inited = true;
        return returnValue;
    }
}
