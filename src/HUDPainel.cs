/*
 * Slides a HUD panel horizontally between a shown x of 618 and a hidden x of -1979. toFront and
 * toBack set the target and enable or disable the panel's HUDScript. LateUpdate moves toward the
 * target each frame and deactivates the panel when a hide finishes.
 */
using UnityEngine;

public class HUDPainel: MonoBehaviour{

    private Vector3 desloc;
    private Vector2 deslocRect;
    private Vector3 nextPosition;
    private RectTransform myRect;
    public bool iAmHiding;
    private HUDScript hudScript;

    void Start(){
        initMyRect();
    }

    private void initMyRect() {
        if (myRect == null) {
            myRect = GetComponent<RectTransform>();
        }
    }

    public void initPainel(Vector2 canvasSize_) {
        initMyRect();

        desloc = myRect.anchoredPosition;
        desloc.x = -1979;
        myRect.anchoredPosition = desloc;
    }

    void LateUpdate () {
        if (myRect.anchoredPosition.x != nextPosition.x) {
            // Speed is 3000 units per second, doubled when moving left. At 0.02 s per frame that
            // gives steps of 60 right or 120 left, and the panel snaps to the target once within
            // two steps.
            float defaultFactor = 3000 * Time.deltaTime;
            float auxDeslocX = myRect.anchoredPosition.x > nextPosition.x ? defaultFactor * 2 : defaultFactor;

            desloc = myRect.localPosition;
            desloc.x += (myRect.anchoredPosition.x > nextPosition.x) ? -auxDeslocX : auxDeslocX;
            myRect.localPosition = desloc;

            if (Mathf.Abs(myRect.anchoredPosition.x - nextPosition.x) <= auxDeslocX * 2) {
                desloc = myRect.anchoredPosition;
                desloc.x = nextPosition.x;
                myRect.anchoredPosition = desloc;

                if (iAmHiding) {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public void toFront() {
        nextPosition = new Vector3(618, 0, 0);
        gameObject.SetActive(true);
        if(hudScript == null)
            hudScript = GetComponent<HUDScript>();
        hudScript.enabled = true;
        iAmHiding = false;
    }
    public void toBack() {
        // The panel stays active during the slide; LateUpdate deactivates it on arrival because
        // iAmHiding is set.
        nextPosition = new Vector3(-1979, 0, 0);
        if (hudScript == null)
            hudScript = GetComponent<HUDScript>();
        hudScript.enabled = false;
        iAmHiding = true;
    }
}
