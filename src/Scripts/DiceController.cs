/*
 * Makes a dice enemy hop toward the player after every 3 seconds spent on the ground.
 */
using UnityEngine;

public class DiceController : MonoBehaviour
{
    private Rigidbody2D rb;
    private float timer;
    private bool isGrounded;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Timer advances the count on each call, so it must run once per frame. Only grounded time
        // adds up, and the count restarts at 0 after each hop.
        if (Timer() >= 3)
        {
            if(GameManager.player.transform.position.x > transform.position.x)
            {
                transform.rotation = new Quaternion(0, 0, 0, 0);
                // Hop force is a fixed (±100, 1300), with the sign set by which side the player is
                // on.
                rb.AddForce(new Vector2(100, 1300));
            }
            else
            {
                transform.rotation = new Quaternion(0, 180, 0, 0);
                rb.AddForce(new Vector2(-100, 1300));
            }
            timer = 0;
        }
    }
    public float Timer()
    {
        if (isGrounded)
        {
            timer += 1 * Time.deltaTime;
        }
        return timer;
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        
        if (other.gameObject.tag == "Ground" && isGrounded == false)
        {
            isGrounded = true;
        }
    }
    void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            isGrounded = false;
        }
    }
}
