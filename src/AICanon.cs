/*
 * Drives an enemy cannon that spawns a bullet prefab on a repeating timer once StartFireNow is
 * called, and pushes it forward with a physics force. Every so often a bullet is swapped into a
 * special variant by switching its visible child and tag, which Bullet reacts to on collision. The
 * game manager stops the cannon by clearing fire rather than cancelling the timer.
 */
using UnityEngine;
using DG.Tweening;

public class AICanon : MonoBehaviour
{
	public float fireForce = 100f;
	public GameObject fireSparkles;
	public Transform bulletPos;
	public float startFireTime;
	public float fireRpeatTime = 1f;
	public GameObject bullet;

	public bool fire = true;

	int bulletCount = 0;

	public int silverCount;

	public int fiverCount;

	/// <summary>
	/// Schedules Fire to run after startFireTime seconds and then every fireRpeatTime seconds until
	/// this component is disabled or destroyed.
	/// </summary>
	public void StartFireNow()
	{
		InvokeRepeating("Fire",startFireTime,fireRpeatTime);
	}

	public void Fire()
	{
		if (fire)
		{
			GameObject bulletGameObject = Instantiate(bullet, bulletPos.transform.position, bulletPos.transform.rotation);
			GameObject explosionDesign = Instantiate(fireSparkles, bulletPos.transform.position, bulletPos.transform.rotation);
			Destroy(explosionDesign, 2);

			// The modulo needs a nonzero silverCount, and bulletCount > 0 skips the very first
			// shot. For example, with silverCount 3, shots 3, 6 and 9 become Silver, but only from
			// level 5 on.
			if(Preferences.Instance.LevelNo >= 5 && bulletCount % silverCount == 0 && bulletCount > 0)
			{	
				bulletGameObject.transform.GetChild(0).gameObject.SetActive(false);
				bulletGameObject.transform.GetChild(1).gameObject.SetActive(true);
				bulletGameObject.tag = "Silver";
			}

			// This check runs after the Silver one, so it overwrites the tag when both apply. With
			// silverCount 3 and fiverCount 4, shot 12 ends up tagged Fever.
			if(bulletCount % fiverCount == 0 && bulletCount > 0)
			{	
				bulletGameObject.transform.GetChild(0).gameObject.SetActive(false);
				bulletGameObject.transform.GetChild(2).gameObject.SetActive(true);
				bulletGameObject.tag = "Fever";
			}

			Rigidbody rb = bulletGameObject.GetComponent<Rigidbody>();
			rb.AddForce(bulletPos.forward * fireForce, ForceMode.Force);
			Destroy(bulletGameObject, 5);
			Invoke("FireAgain", 0.5f);
			VibrateCanon();
			bulletCount++;
		}
	}
		
	/// <summary>
	/// Nudges the cannon 0.1 along z over 0.05 s, then moves it back once the first tween finishes.
	/// </summary>
	void VibrateCanon()
	{
		transform.DOLocalMoveZ(transform.position.z + 0.1f, 0.05f)
				 .SetEase(Ease.Linear)
		         .OnComplete(()=>
		{
			transform.DOLocalMoveZ(transform.position.z - 0.1f, 0.05f)
					 .SetEase(Ease.Linear);
		});
	}
}
