/*
 * Fires a single bullet back from this object's position and forward direction, using the prefab
 * for the player's chosen character.
 */
using UnityEngine;

public class BackFire : MonoBehaviour
{
	public float fireForce = 100f;
	
	public GameObject[] allBullets;

	GameObject bullet;

	void Start()
	{
		// PlayerNo indexes allBullets, so it must be below the array length.
		bullet = allBullets[Preferences.Instance.PlayerNo];
	}

	public void Fire()
	{
		GameObject bulletGameObject = Instantiate(bullet, transform.position, Quaternion.identity);
		Rigidbody rb = bulletGameObject.GetComponent<Rigidbody>();
		rb.AddForce(transform.forward * fireForce, ForceMode.Force);
		Destroy(bulletGameObject, 5);
		Invoke("FireAgain", 0.5f);
	}
}
