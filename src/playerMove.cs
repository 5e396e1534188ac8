/*
 * Moves and turns the player from the PS4Controller sticks, and switches the camera to aiming
 * while Shoot_rady is held and back to normal on release. Stick values are stored by the input
 * callbacks and applied each frame in Update; canceled resets them to zero so the player stops.
 */
using UnityEngine;

public class playerMove : MonoBehaviour
{
    //For Input
    [Header("KeyboarsInput")]
    public bool[] button = new bool[4];
    
    [Header("PS4Input")]
    private PS4Controller controls;
    Vector2 move;
    Vector2 rotate;
    
    //For Camera Control
    [Header("Camera")] 
    public GameObject cameraControl;
    public GameObject player_cam; 

    //Read input
    private void Awake(){
        
        controls = new PS4Controller();
        controls.GamePlay.Move.performed += ctx => move = ctx.ReadValue<Vector2>();
        controls.GamePlay.Move.canceled += ctx => move = Vector2.zero;
        controls.GamePlay.Rotation.performed += ctx => rotate = ctx.ReadValue<Vector2>();
        controls.GamePlay.Rotation.canceled += ctx => rotate = Vector2.zero;
        controls.GamePlay.Shoot_rady.performed += ctx => shootRady();
        controls.GamePlay.Shoot_rady.canceled += ctx => normalCam();
    }

    private void OnEnable(){
        controls.GamePlay.Enable();
    }

    private void OnDisable(){
        controls.GamePlay.Disable();
    }

    private void shootRady()
    {
        cameraControl.GetComponent<CameraMove>().mode = 3;
    }

    private void normalCam()
    {
        cameraControl.GetComponent<CameraMove>().mode = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // A full stick moves 4 units per second along the player's own X and Z axes.
        Vector3 move_XZ = new Vector3(move.x, 0 , move.y) * 4 * Time.deltaTime;
        transform.Translate(move_XZ, Space.Self);

        Vector3 rotate_LR = new Vector3(0, rotate.x , 0) * 70 * Time.deltaTime;
        // Yaw turns about the world Y axis, at 70 degrees per second for full deflection.
        transform.Rotate(rotate_LR, Space.World);
    }
}
