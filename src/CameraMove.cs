/*
 * Moves the camera between three anchor setups chosen by mode, which playerMove sets to 3 while
 * the aim button is held and to 1 on release. Each frame the chosen anchor's rotation is copied at
 * once and its position is approached by interpolation, so rotation snaps while position glides.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    //camera behaviour define
    public GameObject player;
    public Vector3 pos_move;

    public GameObject normal_pos;
    public GameObject normal_rot;

    public GameObject talk_pos;
    public GameObject talk_rot;
    public GameObject talk_box;

    [Header("Shoot")]
    public GameObject shoot_p;
    public GameObject shoot_r;
    public GameObject shootCenter;

    public int mode; //different mode for camera movement(normal,talking,shooting)

    private Transform target_P, target_R;
    private Vector3 pos; //postion judger

    public float speed; //move speed

    private float shootingFOV;
    [Header("Normal")]
    private float normalFOV;

    // Start is called before the first frame update
    void Start()
    {
        mode = 1; //first mode to be setup
        speed = 10;
        target_P = normal_pos.transform;
        target_R = normal_rot.transform;
        normalFOV = 100f;
        shootingFOV = 60f;
    }

    // Update is called once per frame
    void Update()
    {
        // Mode 2 leaves the field of view and shootCenter as the previous mode set them.
        if (mode == 1) //normal mode
        {
            target_P = normal_pos.transform;
            target_R = normal_rot.transform;
            transform.rotation = normal_pos.transform.rotation;
            shootCenter.SetActive(false);
            GetComponent<Camera>().fieldOfView = normalFOV;
        }
        else if (mode == 2) //talk mode
        {
            target_P = talk_pos.transform;
            target_R = talk_rot.transform;
            transform.rotation = talk_pos.transform.rotation;
        }
        else if (mode == 3) //shoot mode
        {
            // Only this branch changes speed, so after aiming once the camera keeps gliding at 20
            // in every mode.
            speed = 20;
            target_P = shoot_p.transform;
            target_R = shoot_r.transform;
            transform.rotation = shoot_p.transform.rotation;
            shootCenter.SetActive(true);
            GetComponent<Camera>().fieldOfView = shootingFOV;
        }

        pos = target_P.position;
        // Lerp covers the fraction speed * deltaTime of the remaining distance each frame; at 60
        // fps and speed 10 that is about a sixth.
        transform.position = Vector3.Lerp(transform.position, pos, speed * Time.deltaTime);
    }
}
