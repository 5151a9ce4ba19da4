using UnityEngine;

public class MissleController : MonoBehaviour
{
	public float lifeTime = 3f;

	[System.NonSerialized]
	public float damage;

	[System.NonSerialized]
	public float speed;

	[System.NonSerialized]
	public Vector3 direction;

	public int Raylength = 100;

	private bool hit;

	private void Start()
	{
		RayShoot();
		// The missile is removed after lifeTime even if it never hits anything.
		Object.Destroy(base.gameObject, lifeTime);
	}

	private void Update()
	{
		RayShoot();
	}

	private void OnCollisionEnter(Collision collision)
	{
		Object.Destroy(base.gameObject);
	}

	private void RayShoot()
	{
		RaycastHit hitInfo;
		// Layer mask 1024 limits the ray to layer 10; only hits carrying an EnemyController take
		// damage, once: Start and the first Update can both hit before the destroy is done.
		if (!hit && Physics.Raycast(base.transform.position, base.transform.forward, out hitInfo, Raylength, 1024) && hitInfo.collider && hitInfo.collider.gameObject.GetComponent<EnemyController>())
		{
			hit = true;
			hitInfo.collider.gameObject.GetComponent<EnemyController>().SetDamage(damage);
			Object.Destroy(base.gameObject);
		}
	}
}
