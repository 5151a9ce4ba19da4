using UnityEngine;

/// <summary>
/// EnemyController adds this to each blood effect it spawns; the effect is removed once it has played.
/// </summary>
public class DestroyBlood : MonoBehaviour
{
	public float lifeTime = 1f;

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}
}
