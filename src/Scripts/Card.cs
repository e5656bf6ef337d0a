/*
 * Launches a spinning card toward the player; on contact it deals the damage of its launcher's
 * hitbox. It is removed on a hit or after falling below y = -10.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    private Transform hitBox;
    private float distance = 1f;
    void Start()
    {
        // Sideways force scales with the x gap: a player 5 units to the right gives a force of
        // (12, 100).
        distance = GameManager.player.transform.position.x - transform.position.x;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(distance * 2.4f, 100));
    }

    void Awake()
    {
        hitBox = gameObject.transform.parent.transform.GetChild(0);
    }

    void LateUpdate()
    {
        if(transform.position.y < -10)
        {
            Destroy(gameObject);
        }
        transform.Rotate(0, 0, 500 * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            hitBox.gameObject.GetComponent<EnemyScript>().CardLauncherAttack();
            Destroy(gameObject);
        }
    }
}
