using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Animator flags are only updated at normal time scale, so they stay frozen while paused.
        if (Time.timeScale == 1)
        {
            animator.SetBool("isMoving", GetComponent<PlayerMovment>().isMoving);
            animator.SetBool("isAttacking", PlayerStats.isAttacking);
        }
    }
}
