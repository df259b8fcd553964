/*
 * Turns player input into aileron, elevator and rudder values for the scene's AirplaneController
 * on each physics step. FixedUpdate picks a source (tilt or on-screen stick on mobile, named input
 * axes elsewhere), clamps and dead-zones it, may add a roll correction, then writes either these
 * values or the autopilot's. The static usingAccelerometer and axis let other scripts switch the
 * source and read the latest input.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickManche : MonoBehaviour
{

    public static float rudderButton = 0;
    public static bool usingAccelerometer = true;
    float manualX = 0, manualY = 0, manualZ = 0;
    /// <summary>
    /// Inputs are clamped to ±max; min is the dead zone for aileron and rudder, and a tenth of it
    /// is the elevator's.
    /// </summary>
    float max = 1, min = 0.01f;
    public static Vector2 axis = Vector2.zero;

    private AirplaneController airplaneController;

    TGAutoPilot autoPilot;

    void Start()
    {

        this.gameObject.AddComponent<CalibrationManager>();

    }

    Vector3 accel = Vector3.zero;

    void FixedUpdate()
    {

        if (airplaneController == null)
        {
            // The step that finds it returns early, so inputs are first written on the next step.
            airplaneController = FindObjectOfType<AirplaneController>();
            if (airplaneController != null)
                autoPilot = airplaneController.GetComponent<TGAutoPilot>();
            return;
        }

        if (DevicePlatform.IsMobile())
        {
            if (usingAccelerometer)
                controllerAccelerometer();
            else
                controllerManche();
        }
        else
        {
            controllerSetas();
            if (usingAccelerometer == false && DevicePlatform.IsMobile())
                controllerManche();
        }

        manualX = Mathf.Clamp(manualX, -max, max);
        manualY = Mathf.Clamp(manualY, -max, max);
        manualZ = Mathf.Clamp(manualZ, -max, max);
        manualX = (Mathf.Abs(manualX) < min) ? 0 : manualX;
        // Example: 0.005 is zeroed for aileron but kept for elevator, whose threshold is 0.001.
        manualY = (Mathf.Abs(manualY) < min / 10) ? 0 : manualY;
        manualZ = (Mathf.Abs(manualZ) < min) ? 0 : manualZ;

        if (usingAccelerometer)
        {
            controlesComBaseNaInclinacaoDaTela();
        }

        if (HUDAutoPilot.autoPilotOn)
        {
            airplaneController.inputAileron = autoPilot.autoInput.x;
            airplaneController.inputElevator = autoPilot.autoInput.y;
            airplaneController.inputRudder = autoPilot.autoInput.z;
        }
        else
        {
            airplaneController.inputAileron = manualX;
            airplaneController.inputElevator = manualY;
            airplaneController.inputRudder = manualZ;
        }

    }

    private void controlesComBaseNaInclinacaoDaTela()
    {
        Vector3 rot = airplaneController.transform.localEulerAngles;

        rot.x = (rot.x >= 180) ? rot.x - 360 : rot.x;
        rot.y = (rot.y >= 180) ? rot.y - 360 : rot.y;
        rot.z = (rot.z >= 180) ? rot.z - 360 : rot.z;
        rot.z = -rot.z;

        float maxAngleX = 90;
        float maxAngleY = 90;

        rot.z = rot.z < -maxAngleX ? -maxAngleX : rot.z > maxAngleX ? maxAngleX : rot.z;
        rot.y = rot.y < -maxAngleY ? -maxAngleY : rot.y > maxAngleY ? maxAngleY : rot.y;

        Vector3 input = new Vector3(manualY * maxAngleY, 0, manualX * maxAngleX);
        Vector3 finalrot = new Vector3(rot.x - input.x, rot.y - input.y, rot.z - input.z * 0.75f);

        // Aileron becomes minus the plane's roll after 0.75 of the requested roll is taken off,
        // divided by 90: level with manualX 0.5 gives 0.375, and rot.z 30 with no input gives
        // -0.33. The clamp ran earlier, so this can reach ±1.75.
        manualX = -finalrot.z / maxAngleX;
    }

    void controllerAccelerometer()
    {

        // deltaTime here is the fixed step, so at 0.02 s the total gain is 0.02 × 40 × 5 = 4.
        accel = CalibrationManager.FixedAcceleration() * Time.deltaTime * 40;
        manualX = accel.x * 5;
        manualY = -accel.y * 5;

        axis.x = manualX;
        axis.y = manualY;
    }

    void controllerManche()
    {
        float maxW = max * 0.6f;
        manualX = Joystick.JoyX * maxW;
        manualY = Joystick.JoyY * maxW;
    }

    void controllerSetas()
    {

        // Using these axes turns tilt control off, which also skips the roll correction in
        // FixedUpdate.
        usingAccelerometer = false;
        manualX = Input.GetAxis("aileron");
        manualY = Input.GetAxis("elevator");
        manualZ = Input.GetAxis("rudder");
        axis.x = manualX;
        axis.y = manualY;
    }

}
