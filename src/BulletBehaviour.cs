/*
 * A bullet that destroys itself on its first trigger contact and damages the monster only when the
 * other object is named Fubuzilla, using the GameManager found by name in Start.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    GameObject GM;

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Trigger on");
        Debug.Log("hit " + other.name + "!");
        if (other.name == "Fubuzilla")
        {
            GM.GetComponent<GameManager>().MonsterGetHit();
        }
        Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Bullet Spawn");
        GM = GameObject.Find("GameManager");
    }
}
