/*
 * Moves a bat toward the player along the x axis while both are in the same height band. Otherwise
 * it carries the bat vertically between two scene points until it reaches the player's band.
 * Update picks a movement step from the level flags and the isMovingUp/isMovingDown commitments,
 * then recomputes both level flags and whether to chase, so movement reads flags that are one
 * frame old. A separate attack-area object has its own BatController, and its trigger sets
 * batCanAttack to stop the chase; this object's own value drives the animator parameter.
 */
using UnityEngine;

public class BatController : MonoBehaviour
{
    private Animator animator;
    [SerializeField] private GameObject bat, attackArea, lowerPoint, upperPoint;
    /// <summary>
    /// isMovingUp and isMovingDown keep a vertical trip going even after crossing a band edge flips
    /// thisOnGroundLevel partway through.
    /// </summary>
    [SerializeField] private bool playerOnGroundLevel = true, thisOnGroundLevel, moveTowardsPlayer = true, isMovingUp, isMovingDown;
    public bool batCanAttack;
    // Start is called before the first frame update
    void Start()
    {
        animator = bat.GetComponent<Animator>();
        upperPoint = GameObject.Find("BatUpperPoint");
        lowerPoint = GameObject.Find("BatLowerPoint");
        
    }

    // Update is called once per frame
    void Update()
    {
        animator.SetBool("batCanAttack", batCanAttack);
        if (moveTowardsPlayer == false || isMovingDown == true || isMovingUp == true)
        {
            // Descends when the player is in the ground band but the bat is not, or when a descent
            // is already under way; climbs in the mirror case.
            if (playerOnGroundLevel == true && thisOnGroundLevel == false || isMovingDown == true)
            {
                MoveTowardsLowerPoint();
            }
            else if (playerOnGroundLevel == false && thisOnGroundLevel == true || isMovingUp == true)
            {
                MoveTowardsUpperPoint();
            }
        }
        else
        {
            MoveTowardsPlayer();
        }
        CheckForPlayer();
        ChackThis();
        // Chasing resumes only when both are in the same band; a mismatch hands control to the
        // vertical moves on the next frame.
        if ((playerOnGroundLevel == true && thisOnGroundLevel == false) || (playerOnGroundLevel == false && thisOnGroundLevel == true))
        {
            moveTowardsPlayer = false;
        }
        else
        {
            moveTowardsPlayer = true;
        }
    }

    /// <summary>
    /// Closes the x gap to the player at 5 units per second while keeping the bat's height, and
    /// turns this object toward the player's side. It stands still while the attack area reports
    /// the player in reach, and neither rotation runs when the x values are equal.
    /// </summary>
    private void MoveTowardsPlayer()
    {
        if (attackArea.GetComponent<BatController>().batCanAttack == false)
        {
            if (bat.transform.position.x != GameManager.player.transform.position.x)
            {
                bat.transform.position = Vector3.MoveTowards(bat.transform.position, new Vector3(GameManager.player.transform.position.x, bat.transform.position.y, 0), 5 * Time.deltaTime);
                if (GameManager.player.transform.position.x > bat.transform.position.x)
                {
                    transform.rotation = new Quaternion(0, 0, 0, 0);
                }
                if (GameManager.player.transform.position.x < bat.transform.position.x)
                {
                    transform.rotation = new Quaternion(0, 180, 0, 0);
                }
            }
        }
        
    }

    private void MoveTowardsUpperPoint()
    {
        // Lines up with lowerPoint's x first, then climbs to upperPoint's height at 7 units per
        // second. MoveTowards lands exactly on its target once within one step, so these exact
        // float comparisons do become true.
        if (bat.transform.position.x != lowerPoint.transform.position.x)
        {
            bat.transform.position = Vector3.MoveTowards(bat.transform.position, new Vector3(lowerPoint.transform.position.x, bat.transform.position.y, 0), 7 * Time.deltaTime);
        }
        else if(bat.transform.position.y != upperPoint.transform.position.y)
        {
            bat.transform.position = Vector3.MoveTowards(bat.transform.position, new Vector3(bat.transform.position.x, upperPoint.transform.position.y, 0), 7 * Time.deltaTime);
            thisOnGroundLevel = false;
            isMovingUp = true;
        }
        if (bat.transform.position.y == upperPoint.transform.position.y)
        {
            isMovingUp = false;
            thisOnGroundLevel = false;
            moveTowardsPlayer = true;
        }
    }

    private void MoveTowardsLowerPoint()
    {
        // Mirror of the climb: aligns with upperPoint's x, then drops to lowerPoint's height.
        if (bat.transform.position.x != upperPoint.transform.position.x)
        {
            bat.transform.position = Vector3.MoveTowards(bat.transform.position, new Vector3(upperPoint.transform.position.x, bat.transform.position.y, 0), 7 * Time.deltaTime);
        }
        else if (bat.transform.position.y != lowerPoint.transform.position.y)
        {
            bat.transform.position = Vector3.MoveTowards(bat.transform.position, new Vector3(bat.transform.position.x, lowerPoint.transform.position.y, 0), 7 * Time.deltaTime);
            thisOnGroundLevel = true;
            isMovingDown = true;
        }
        if (bat.transform.position.y == lowerPoint.transform.position.y)
        {
            isMovingDown = false;
            thisOnGroundLevel = false;
            moveTowardsPlayer = true;
        }
    }

    private void CheckForPlayer()
    {
        // The player counts as ground level for y strictly between -1 and 5; the bat's band in
        // ChackThis is wider, from -3 to 5.
        if(GameManager.player.transform.position.y > -1 && GameManager.player.transform.position.y < 5)
        {
            playerOnGroundLevel = true;
        }
        else
        {
            playerOnGroundLevel = false;
        }
    }

    private void ChackThis()
    {
        if(bat.transform.position.y > -3 && bat.transform.position.y < 5)
        {
            thisOnGroundLevel = true;
        }
        else
        {
            thisOnGroundLevel = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            batCanAttack = true;
        }

    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            batCanAttack = false;
        }
    }
}
