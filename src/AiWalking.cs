/*
 * Drives an enemy NavMeshAgent after a target and reports contact to the GameManager on GM, whose
 * Invincible flag limits how often contact costs the player health.
 */
using UnityEngine;
using UnityEngine.AI;

public class AiWalking : MonoBehaviour
{
    public NavMeshAgent agent;
    public GameObject target;
    private float speed;
    public GameObject GM;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        speed = 0.7f;
    }

    // Update is called once per frame
    void Update()
    {
        // Between 3 and 20 units the agent chases; beyond 20 no new destination is set, and under
        // 3 units the contact branch runs.
        if (Vector3.Distance(transform.position, target.transform.position) >= 3 && Vector3.Distance(transform.position, target.transform.position) <= 20)
        {
            agent.SetDestination(target.transform.position);
        }
        else
        {
            //palyer get hitted
            if (Vector3.Distance(transform.position, target.transform.position) < 3)
            {
                // This runs every frame during contact, but PlayerGetHit sets Invincible, so a hit
                // can land at most once per 3-second window.
                if (!GM.GetComponent<GameManager>().Invincible)
                {
                    GM.GetComponent<GameManager>().PlayerGetHit();
                }
            }
        }
    }

    //sped up randomly
    public void randomSpeed()
    {
        // Range on ints excludes 10, so limit is 0 to 9 and six of the ten values pick the fast
        // speed.
        int limit = Random.Range(0, 10);
        if (limit >= 4)
        {
            agent.speed = 5.0f;
            Debug.Log("fast AI");
        }
        else
        {
            agent.speed = 0.7f;
            Debug.Log("slow AI");
        }
    }

}
