using UnityEngine;

public class RandomTimer : MonoBehaviour
{
    private float speed;
    private float timer_f;
    private int timer_i;

    public GameObject FubuWalking;
    // Start is called before the first frame update
    void Start()
    {

        speed = 0.7f;
    }

    // Update is called once per frame
    void Update()
    {

        timer_f += Time.deltaTime;
        timer_i = (int)timer_f;
        // Fires after three whole seconds; the float is truncated, so 2.99 still counts as 2.
        if (timer_i >= 3)
        {
            FubuWalking.GetComponent<AiWalking>().randomSpeed();
            timer_i = 0;
            // Resetting to zero drops any time past three seconds, so each interval runs slightly
            // long.
            timer_f = 0;
        }
    }
}
