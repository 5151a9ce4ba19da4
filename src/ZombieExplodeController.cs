/*
 * Points to the debris body whose renderers EnemyController.Explode retextures to match the enemy.
 */
using UnityEngine;

public class ZombieExplodeController : MonoBehaviour
{
    public GameObject body;
}
