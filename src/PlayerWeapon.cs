/*
 * Fires one physics bullet per press of Fire: the press spawns and launches it and clears
 * alreadyFire, and only the release sets it again, so holding the button never repeats. Each
 * bullet is destroyed after lifeTime seconds unless BulletBehaviour removes it first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerWeapon : MonoBehaviour
{
    [Header("Bullet")]
    public GameObject bulletPrefab;
    public Transform bulletSpawn;
    public float bulletSpeed;
    private bool alreadyFire;
    public float lifeTime = 5f;
    
    [Header("PS4Input")]
    private PS4Controller controls;
    
    //Init the weapon
    private void Awake(){
        // Awake replaces any Inspector value of bulletSpeed with 30.
        bulletSpeed = 30;
        alreadyFire = true;
        controls = new PS4Controller();
        controls.GamePlay.Fire.performed += ctx => FireWepon();
        controls.GamePlay.Fire.canceled += ctx => RelodWepon();
    }

    private void OnEnable(){
        controls.GamePlay.Enable();
    }

    private void OnDisable(){
        controls.GamePlay.Disable();
    }

    private void RelodWepon()
    {
        alreadyFire = true;
    }

    private void FireWepon()
    {
        if (alreadyFire)
        {
            var bullet = Instantiate(bulletPrefab);
            // Keeps the new bullet from colliding with the object that holds bulletSpawn, which
            // must carry a Collider.
            Physics.IgnoreCollision(bullet.GetComponent<Collider>(), bulletSpawn.parent.GetComponent<Collider>());
            bullet.transform.position = bulletSpawn.position;
            var bulletAngles = bullet.transform.rotation.eulerAngles;

            // Keeps the prefab's pitch and roll but takes this object's yaw.
            bullet.transform.rotation = Quaternion.Euler(bulletAngles.x, transform.eulerAngles.y, bulletAngles.z);
            
            bullet.GetComponent<Rigidbody>().AddForce(bulletSpawn.forward*bulletSpeed, ForceMode.Impulse);
            StartCoroutine(DistoryBulletAfterTime(bullet, lifeTime));
            alreadyFire = false;
        }
    }
    
    private IEnumerator DistoryBulletAfterTime(GameObject bullet, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(bullet);
    }
}
