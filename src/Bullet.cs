/*
 * Handles what happens when a bullet hits something, switching on the other object's tag. A player
 * bullet tagged "Bullet" destroys enemy bullets and earns progress. A Silver bullet instead
 * triggers a shot back from BackFire. Any bullet that hits the Player kills the cannon and ends
 * the game.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public GameObject destroyPrefab;

	public GameObject[] explodParticles;

	public GameObject failSoundObject;

	int addedScore;

	void Start()
	{
		// The bonus is stored as a float and truncated here. For example, 10.6 becomes 10, and
		// that value is used as both the Fever reward and the ammo penalty.
		addedScore = (int) Preferences.Instance.BonusScore;
	}

	void OnCollisionEnter(Collision other)
	{
		switch(other.gameObject.tag)
		{
			case "BulletEnemy":
			 
			    if(this.gameObject.tag == "Bullet")
			    {
			    	// Explode, below, shows the enemy bullet's effects and awards 1 progress.
			    	other.gameObject.GetComponent<Bullet>().Explode(1);
				    Destroy(other.gameObject);
				    Destroy(this.gameObject);
			    }

			break;

			case "Fever":
			    if(this.gameObject.tag == "Bullet")
			    {	

			    	// Hitting a Fever bullet costs the player addedScore shots and also awards
			    	// addedScore progress on the next line.
			    	FindObjectOfType<Canon>().ReduceBulletCount(addedScore);
			    	
			    	other.gameObject.GetComponent<Bullet>().Explode(addedScore);
				    Destroy(other.gameObject);
				    Destroy(this.gameObject);
			    }

			break;

			case "Silver":

				if(this.gameObject.tag == "Bullet")
			    {	
			    	GameObject soundObject = Instantiate(failSoundObject, transform.position, transform.rotation);
			    	Destroy(soundObject, 3f);

			    	FindObjectOfType<BackFire>().Fire();
				    // Only the player's bullet is removed here; the Silver bullet keeps flying.
				    Destroy(this.gameObject);
			    }

			break;

			// This case does not check this bullet's own tag, so any bullet that reaches the
			// player ends the run.
			case "Player":
			  Destroy(this.gameObject);
			  other.gameObject.GetComponent<Canon>().Death();
			  FindObjectOfType<GameManager>().GameOver();
			break;
		}
	}

	void Explode(int score)
	{
		GameObject destroyEffect = Instantiate(destroyPrefab, transform.position, transform.rotation);		
		// ColorCount selects the particle colour and cycles from 0 to 5 in GameManager, so
		// explodParticles needs at least six entries.
		GameObject explosion = Instantiate(explodParticles[Preferences.Instance.ColorCount], transform.position, transform.rotation); 
		FindObjectOfType<LevelManager>().LevelProgress(score);
		Destroy(destroyEffect, 5);
		Destroy(explosion, 2);
	}
}
