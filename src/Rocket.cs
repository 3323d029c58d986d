/*
 * Rocket that reacts to hitting any collider except a SphereCollider by shrinking to zero scale
 * and being destroyed one second later. If the struck object has a GameUnit, it also plays one of
 * three explosion clips, applies damage through DepleteHealth, and spawns an explosion that is
 * removed after half a second.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

	public GameObject explosion;
	public AudioClip explosion1;
	public AudioClip explosion2;
	public AudioClip explosion3;
	public int damage = 5;

	void Start() {
		
	}

	public void Fire() {
		
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.collider.GetType () != typeof(SphereCollider)) {
			// Zero scale hides the rocket while the object and its AudioSource stay alive long
			// enough for the one-shot clip to play.
			transform.localScale = new Vector3 (0, 0, 0);
			Destroy (this.gameObject, 1f);
			if (collision != null  && collision.gameObject.GetComponent<GameUnit> () != null) {
				// The integer Random.Range excludes its upper bound, so this picks 0, 1 or 2 with
				// equal chance.
				switch (Random.Range (0, 3)) {
				case 0:
					this.gameObject.GetComponent<AudioSource> ().PlayOneShot(explosion1, 0.2f);
					break;
				case 1:
					this.gameObject.GetComponent<AudioSource> ().PlayOneShot(explosion2, 0.2f);
					break;
				case 2:
					this.gameObject.GetComponent<AudioSource> ().PlayOneShot(explosion3, 0.2f);
					break;
				}
				collision.gameObject.GetComponent<GameUnit> ().DepleteHealth (damage);
				GameObject ex = Instantiate (explosion, transform.position, Quaternion.identity);
				transform.localScale = new Vector3 (0, 0, 0);
				Destroy (this.gameObject, 1f);
				Destroy (ex, .5f);
			}
		}
	}
}
