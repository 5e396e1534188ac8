/*
 * Tilts this object about its own X axis from the rotation stick's negated Y value, at 20 degrees
 * per second for full deflection; releasing the stick fires canceled, which zeroes the stored
 * input so the tilt stops.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerRotate : MonoBehaviour
{
    
    //For PS4Input
    [Header("PS4Input")]
    private PS4Controller controls;
    Vector2 rotate;
    
    //Read input
    private void Awake(){
        controls = new PS4Controller();
        controls.GamePlay.Rotation.performed += ctx => rotate = ctx.ReadValue<Vector2>();
        controls.GamePlay.Rotation.canceled += ctx => rotate = Vector2.zero;
    }
    
    private void OnEnable(){
        controls.GamePlay.Enable();
    }

    private void OnDisable(){
        controls.GamePlay.Disable();
    }
    
    // Update is called once per frame
    void Update()
    {
        Vector3 rotate_UD = new Vector3(-rotate.y, 0 , 0) * 20 * Time.deltaTime;
        transform.Rotate(rotate_UD, Space.Self);
    }
}
