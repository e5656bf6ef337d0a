/*
 * Asset holding an enemy type's base health and damage before stage scaling.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObject/Enemy", order = 1)]
public class EnemyData : ScriptableObject
{
    public float enemyHealth;
    public float enemyDamage;
}
