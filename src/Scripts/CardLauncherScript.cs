using UnityEngine;

public class CardLauncherScript : MonoBehaviour
{
    [SerializeField] private GameObject card;
    private float delay = 4f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(delay > 0)
        {
            delay -= 1 * Time.deltaTime;
        }
        // Attack fires only once delay has run out, then resets it: one card every 4 seconds, 4
        // units below the launcher.
        Attack();
    }

    private void Attack()
    {
        if(delay <= 0)
        {
            // Parented to the launcher so Card can reach the EnemyScript through its parent.
            Instantiate(card, new Vector2(transform.position.x, transform.position.y - 4), transform.rotation, gameObject.transform);
            delay = 4f;
        }
    }
}
