/*
 * Runs a standalone lane-driving scene. Update turns mouse drags into curDirect, and FixedUpdate
 * uses that value to move roadIdx across three lanes (-1, 0, 1). FixedUpdate also spins the wheels
 * and moves the car forward. It slides and yaws the body toward the lane, places the camera behind
 * it and moves road segments ahead. FixedUpdate resets curDirect after reading it, so each swipe
 * moves the car at most one lane.
 */
using UnityEngine;

public class Demo : MonoBehaviour 
{
    enum DirectInput
    { 
        Null,
        Left,
        Right,
        Up,
        Down,
    }

    /// <summary>
    /// Wheels spin about this local axis.
    /// </summary>
    public Global.Axis wheelAxis = Global.Axis.Down;
    public float roadLen = 130f;
    /// <summary>
    /// The fraction of roadWidth, clamped to 0.1..0.9 in Awake, within which the body straightens;
    /// 0.5 with roadWidth 5.5 gives 2.75.
    /// </summary>
    public float carTurnBackRate = 0.5f;
    public float carMoveXSpeed = 5f;
    public float carTurnYSpeed = 5f;
    public float carTurnY = 30f;
    public float roadWidth = 5.5f;
    public float camH = 15f;
    public float camDis = 20f;
    public Vector3 camDir = new Vector3(30f, 0f, 0f);
    public float moveSpeed = 100f;
    public Transform playerCar;
    public Transform[] carWheels;
    public Transform[] scenes;

    private Transform camTrans = null;
    private Transform carBody = null;
    private bool activeInput = false;
    private DirectInput curDirect = DirectInput.Null;
    private Vector3 curTouchPos;
    private int roadIdx = 0;

    void Awake ()
    {
        // Without a car nothing can run, so the script switches itself off.
        if (playerCar == null)
        {
            enabled = false;
            return;
        }
        camTrans = Camera.main.transform;
        carBody = playerCar.Find("Body");
        activeInput = false;
        curDirect = DirectInput.Null;

        if (carTurnBackRate < 0.1) carTurnBackRate = 0.1f;
        else if (carTurnBackRate > 0.9f) carTurnBackRate = 0.9f;

        enabled = true;
    }

    void Update()
    { 
        touchAngleInput();
    }

	void FixedUpdate ()
    {
        if (playerCar == null || carBody == null)
        {
            enabled = false;
            return;
        }

        // roadIdx is held to -1..1, so a swipe past the outer lane is dropped.
        if (curDirect == DirectInput.Left)
        {
            if (roadIdx > -1) roadIdx--;
        }
        else if (curDirect == DirectInput.Right)
        {
            if (roadIdx < 1) roadIdx++;
        }
        curDirect = DirectInput.Null;

        float delta = Time.fixedDeltaTime;

        Vector3 moveDir;
        // Rotate treats this vector as Euler angles, so wheels turn moveSpeed degrees per fixed
        // step about the chosen axis.
        switch (wheelAxis)
        { 
            case Global.Axis.Back:
                moveDir = Vector3.back * moveSpeed;
                break;
            case Global.Axis.Down:
                moveDir = Vector3.down * moveSpeed;
                break;
            case Global.Axis.Forward:
                moveDir = Vector3.forward * moveSpeed;
                break;
            case Global.Axis.Left:
                moveDir = Vector3.left * moveSpeed;
                break;
            case Global.Axis.Right:
                moveDir = Vector3.right * moveSpeed;
                break;
            case Global.Axis.Up:
                moveDir = Vector3.up * moveSpeed;
                break;
            default:
                moveDir = Vector3.down * moveSpeed;
                break;
        }
        for (int i = carWheels.Length - 1; i >= 0; i--)
        {
            carWheels[i].Rotate(moveDir, Space.Self);
        }
        
        // Translate uses the car's local space: moveSpeed 100 with a 0.02 step moves 2 units
        // forward.
        playerCar.Translate(Vector3.forward * moveSpeed * delta);

        Vector3 carPos = carBody.localPosition;
        // t = delta * carMoveXSpeed (0.02 * 5 = 0.1), so the body covers 10% of the remaining gap
        // to the lane centre per step.
        carPos.x = Mathf.Lerp(carPos.x, roadWidth * roadIdx, delta * carMoveXSpeed);
        carBody.localPosition = carPos;

        // Far from the lane the body yaws toward +carTurnY (target on the right) or -carTurnY,
        // then back to 0 near the centre. Going 0 to 5.5 with threshold 2.75, it turns until x
        // passes 2.75. At exactly the target, rotation is left as is.
        if (roadWidth * roadIdx > carPos.x)
        {
            if (Mathf.Abs(carPos.x - roadWidth * roadIdx) < roadWidth * carTurnBackRate) 
                carBody.rotation = Quaternion.Lerp(carBody.rotation, Quaternion.Euler(new Vector3(0f, 0f, 0f)), delta * carTurnYSpeed);
            else
                carBody.rotation = Quaternion.Lerp(carBody.rotation, Quaternion.Euler(new Vector3(0f, carTurnY, 0f)), delta * carTurnYSpeed);
        }
        else if (roadWidth * roadIdx < carPos.x)
        {
            if (Mathf.Abs(carPos.x - roadWidth * roadIdx) < roadWidth * carTurnBackRate)
                carBody.rotation = Quaternion.Lerp(carBody.rotation, Quaternion.Euler(new Vector3(0f, 0f, 0f)), delta * carTurnYSpeed);
            else
                carBody.rotation = Quaternion.Lerp(carBody.rotation, Quaternion.Euler(new Vector3(0f, -carTurnY, 0f)), delta * carTurnYSpeed);
        }
        
        // Camera rotation eases toward camDir, and the camera sits camDis behind the body along
        // it. Its height is eased separately toward body y + camH, replacing the offset's y.
        Quaternion camRotO = Quaternion.Lerp(camTrans.rotation, Quaternion.Euler(camDir), (delta * 3f));
        Vector3 camPos = carBody.position - camRotO * Vector3.forward * camDis;
        camPos.y = Mathf.Lerp(camTrans.position.y, (carBody.position.y + camH), delta * 8f);
        camTrans.position = camPos;
        camTrans.rotation = camRotO;
        
        // A segment more than 0.6 roadLen behind the camera jumps ahead by count * (roadLen -
        // 0.5); three segments at 130 jump 388.5.
        for (int i = scenes.Length - 1; i >= 0; i--)
        {
            camPos = scenes[i].position;
            if (camTrans.position.z > camPos.z + roadLen * 0.6f)
            {
                camPos.z += scenes.Length * (roadLen - 0.5f);
                scenes[i].position = camPos;
            }
        }
    }

    /// <summary>
    /// A press records the start point. While the button is held, the first move beyond 7 px picks
    /// a direction from getAngle and ends the gesture, so each press yields at most one direction.
    /// </summary>
    private void touchAngleInput()
    {
        if (!activeInput)
        {
            if (Input.GetMouseButtonDown(0))
            {
                activeInput = true;
                curTouchPos = Input.mousePosition;
            }
        }
        if (activeInput)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 newPos = Input.mousePosition;
                // Horizontal movement is tested first, so a diagonal drag beyond 7 px in x is
                // classified here.
                if (newPos.x - curTouchPos.x > 7f)      //向右输入
                {
                    float tempAngle = CalculateAngle.getAngle(curTouchPos, newPos);
                    if (tempAngle < 45f && tempAngle > -45f)
                    {
                        curDirect = DirectInput.Right;
                        activeInput = false;
                    }
                    else if (tempAngle >= 45f)
                    {
                        curDirect = DirectInput.Up;
                        activeInput = false;
                    }
                    else if(tempAngle <= -45f)
                    {
                        curDirect = DirectInput.Down;
                        activeInput = false;
                    }
                }
                else if (newPos.x - curTouchPos.x < -7f)
                {
                    // For leftward drags Up and Down swap: 45 or more gives Down, -45 or less
                    // gives Up.
                    float tempAngle = CalculateAngle.getAngle(curTouchPos, newPos);
                    if (tempAngle < 45f && tempAngle > -45f )
                    {
                        curDirect = DirectInput.Left;
                        activeInput = false;
                    }
                    else if (tempAngle >= 45f)
                    {
                        curDirect = DirectInput.Down;
                        activeInput = false;
                    }
                    else if (tempAngle <= -45f)
                    {
                        curDirect = DirectInput.Up;
                        activeInput = false;
                    }
                }
                else if (newPos.y - curTouchPos.y > 7f)
                {
                    // Reached only when the x change is at most 7 px. Its sign picks the angle
                    // ranges, and an x change of exactly 0 matches neither, so the gesture stays
                    // open.
                    float tempAngle = CalculateAngle.getAngle(curTouchPos, newPos);
                    if (newPos.x - curTouchPos.x > 0f)
                    {
                        if (tempAngle > 45f && tempAngle <= 90f)
                        {
                            curDirect = DirectInput.Up;
                            activeInput = false;
                        }
                        else if (tempAngle <= 45f && tempAngle >= -45f)
                        {
                            curDirect = DirectInput.Right;
                            activeInput = false;
                        }
                    }
                    else if (newPos.x - curTouchPos.x < 0f)
                    {
                        // On a left-leaning upward drag, Up needs an angle from -89 to -45. Angles
                        // outside both ranges leave the gesture open.
                        if (tempAngle < -45f && tempAngle >= -89f)
                        {
                            curDirect = DirectInput.Up;
                            activeInput = false;
                        }
                        else if (tempAngle >= -45f)
                        {
                            curDirect = DirectInput.Left;
                            activeInput = false;
                        }
                    }
                }
                else if(newPos.y - curTouchPos.y < -7f)
                {
                    // Downward drags follow the same split, with Down taking the steep angle range
                    // on each side.
                    float tempAngle = CalculateAngle.getAngle(curTouchPos, newPos);
                    if (newPos.x - curTouchPos.x > 0f)
                    {
                        if (tempAngle > -89f && tempAngle < -45f)
                        {
                            curDirect = DirectInput.Down;
                            activeInput = false;
                        }
                        else if (tempAngle >= -45f)
                        {
                            curDirect = DirectInput.Right;
                            activeInput = false;
                        }
                    }
                    else if (newPos.x - curTouchPos.x < 0f)
                    {
                        if (tempAngle > 45f && tempAngle < 89f)
                        {
                            curDirect = DirectInput.Down;
                            activeInput = false;
                        }
                        else if(tempAngle <= 45f)
                        {
                            curDirect = DirectInput.Left;
                            activeInput = false;
                        }
                    }
                }
            }
            // Releasing ends the gesture; curDirect keeps whatever was already set.
            if (Input.GetMouseButtonUp(0))
            {
                activeInput = false;
            }
        }
    }
}
