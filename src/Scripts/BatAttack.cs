/*
 * Relays an attack to the child's EnemyScript, which damages the player.
 */
using UnityEngine;

public class BatAttack : MonoBehaviour
{
    [SerializeField] private GameObject child;
    public void Attack()
    {
        child.GetComponent<EnemyScript>().BatAttack();
    }
}
