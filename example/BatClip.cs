// The host's part: the bat's attack clip, whose event calls BatAttack.Attack() once a second while the Animator has batCanAttack on.
using UnityEngine;

public class BatClip : MonoBehaviour
{
    private float time;

    void Update()
    {
        if (GetComponent<Animator>().GetBool("batCanAttack"))
        {
            time += Time.deltaTime;
            if (time >= 1)
            {
                time = 0;
                GetComponent<BatAttack>().Attack();
            }
        }
        else
        {
            time = 0;
        }
    }
}
