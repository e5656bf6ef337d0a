/*
 * Moves the player sideways with A and D, jumps with W and dashes with Left Shift, keeping its x
 * between leftBound and rightBound. Update runs Walk, Jump and Dash each frame, and LateUpdate
 * then clamps the position through PlayerCorrection and picks the right bound from whether stage
 * is active. Speed and the dash pool come from static fields on PlayerStats, so charges spent here
 * are the same ones the Ui reads. Ground contact is tracked by the collision callbacks and gates
 * jumping.
 */
using UnityEngine;

public class PlayerMovment : MonoBehaviour
{
    public PlayerStats playerStats;
    private Animator animator;
    //Jump
    private bool isGrounded = true;

    //Moving Right
    private bool movingRight = true;

    //Others
    public float jumpForce = 5f;
    /// <summary>
    /// Shared by Walk and Dash. Walk resets it to zero at the start of every frame.
    /// </summary>
    private Vector3 move;
    [SerializeField] private GameObject stage;
    public bool isMoving;

    //Bounds
    [SerializeField] private float leftBound;
    [SerializeField] private float rightBound;

    //Non-Editable
    void Start()
    {
        playerStats = GameObject.FindWithTag("Player").GetComponent<PlayerStats>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        Walk();
        Jump();
        Dash();
    }

    void LateUpdate()
    {
        PlayerCorrection();

        // The inspector value of rightBound is replaced every frame: 66.4 while stage is active,
        // 13.8 otherwise. PlayerCorrection runs first, so a change of bound takes effect on the
        // next frame's clamp.
        if (stage.activeSelf)
        {
            rightBound = 66.4f;
        }
        else
        {
            rightBound = 13.8f;
        }
    }

    private void Walk()
    {
        move = Vector3.zero;

        if (Input.GetKey(KeyCode.D))
        {
            // The step scales with frame time, so at the default speed of 8 and 60 frames per
            // second the player moves about 0.133 units per frame.
            move = new Vector3(PlayerStats.playerSpeed * Time.deltaTime, 0f, 0f); //formula for moving right

            if (!movingRight)
            {
                // The facing only flips while time runs at normal scale, so holding a key during a
                // pause does not turn the player.
                if (Time.timeScale == 1)
                {
                    movingRight = true;
                    transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                }
            }
        }

        if (Input.GetKey(KeyCode.A))
        {
            move = new Vector3(-PlayerStats.playerSpeed * Time.deltaTime, 0f, 0f); //formula for moving left
            
            if (movingRight)
            {
                if (Time.timeScale == 1)
                {
                    movingRight = false;
                    transform.rotation = new Quaternion(0, 180, 0, 0);
                }
            }
        }

        // D is applied first and A overwrites it, so holding both would move left. This check
        // cancels that.
        if (Input.GetKey(KeyCode.D) && Input.GetKey(KeyCode.A))
        {
            move = Vector2.zero;
        }

        // A step that would cross a bound is dropped whole rather than shortened, so the player
        // can stop up to one step short of the edge.
        if (transform.position.x + move[0] < leftBound) //Making sure the player doesnt leave the bounds
        {
            move[0] = 0;
        }

        if (transform.position.x + move[0] > rightBound)
        {
            move[0] = 0;
        }

        transform.position += move;

        //Animator
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            isMoving = true;
        }
        else
        {
            isMoving = false;
        }

        animator.SetBool("isGrounded", GetComponent<PlayerMovment>().isGrounded);
    }

    private void Jump()
    {
        // W jumps only while grounded and unpaused, and the force is added once per press.
        if (Input.GetKeyDown(KeyCode.W)) //Jump
        {
            if (isGrounded)
            {
                if (Time.timeScale == 1)
                {
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Grounded state is set on touching any collider tagged Ground and cleared on leaving one.
        if (other.gameObject.tag == "Ground") //Double jump detection
        {
            isGrounded = true;
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground") //Detection if player aint touching something
        {
            isGrounded = false;
        }
    }

    private void Dash()
    {
        // Below two charges, dashRecharge grows by one per second. At 8 it adds a charge and
        // restarts, so refilling from empty takes about 16 seconds.
        if (PlayerStats.dashes < 2)
        {
            PlayerStats.dashRecharge += 1 * Time.deltaTime;
            if (PlayerStats.dashRecharge >= 8)
            {
                PlayerStats.dashes++;
                PlayerStats.dashRecharge = 0;
            }
        }

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // The charge is spent on the key press even if neither A nor D is held, and in that
            // case the player does not move.
            if (PlayerStats.dashes > 0)
            {
                PlayerStats.dashes--;
                

                if (Input.GetKey(KeyCode.A))
                {
                    // The dash teleports the player by playerSpeed units, 8 by default, keeping y.
                    // If both keys are held, the two jumps cancel out. Crossing a bound here is
                    // corrected by PlayerCorrection in LateUpdate.
                    move = new Vector2(transform.position.x - PlayerStats.playerSpeed / 1, transform.position.y);
                    transform.position = move;
                }

                if (Input.GetKey(KeyCode.D))
                {
                    move = new Vector2(transform.position.x + PlayerStats.playerSpeed / 1, transform.position.y);
                    transform.position = move;
                }
            }
        }
    }

    private void PlayerCorrection()
    {
        // Puts the player back inside the bounds. Falling below y = -10 sends the player back to
        // the origin.
        if (transform.position.x < leftBound)
        {
            transform.position = new Vector3(leftBound, transform.position.y, 0);
        }
        if (transform.position.x > rightBound)
        {
            transform.position = new Vector3(rightBound, transform.position.y, 0);
        }
        if (transform.position.y < -10)
        {
            transform.position = new Vector3(0, 0, 0);
        }
    }
}
