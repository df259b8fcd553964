using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// What shows the selected aircraft in the menu: the main camera, the camera show that moves
    /// it around the aircraft, the reflection probe placed on the aircraft and the loading panel
    /// that hides the swap. The aircraft brings its own CAMERAS, which the preview turns off.
    /// </summary>
    static partial void BuildMenuCameraRig()
    {
        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(AudioListener));
        camera.tag = "MainCamera";
        camera.SetActive(true);
        Make("ReflectionProbe", null, typeof(ReflectionProbe)).SetActive(true);

        GameObject show = Make("CameraAnimations", null, typeof(CameraAnimationController), typeof(CameraFront), typeof(CameraBack),
            typeof(CameraFrontSide), typeof(CameraRotateBackwards), typeof(CameraBackAlternate), typeof(CameraFoward),
            typeof(CameraRotateTop), typeof(CameraFlyLeft));
        show.GetComponent<CameraAnimationController>().cameraAnimations = System.Array.FindAll(
            show.GetComponents<CameraAnimation>(), a => !(a is CameraAnimationController));
        show.SetActive(true);

        GameObject canvas = Make("CanvasLoadingAirplane", null, typeof(RectTransform));
        Make("LoadingAirplanePanel", canvas.transform, typeof(RectTransform), typeof(Image)).SetActive(true);
        Make("LoadingAirplanePanelAjax", canvas.transform, typeof(RectTransform), typeof(RawImage)).SetActive(true);
        canvas.SetActive(true);
    }
}
