/*
 * Each trigger contact starts a one-second timer, and then the object blows up. For "gachxi" or
 * "gachroivo" it destroys the touched object and spawns No plus the matching prefab there; for
 * anything else it spawns No half a unit below itself. Each spawned effect is removed after 0.5 s.
 */
using System.Collections;
using UnityEngine;

public class Minsinhno : MonoBehaviour
{
	public GameObject No;

	public GameObject PrefabBomGachXi;

	public GameObject PrefabGachroivo;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "gachxi")
		{
			base.StartCoroutine(this.Delay(other.gameObject));
		}
		else if (other.gameObject.tag == "gachroivo")
		{
			Debug.Log("gachroivo");
			base.StartCoroutine(this.Delaygachroivo(other.gameObject));
		}
		else
		{
			base.StartCoroutine(this.Delaykovagi());
		}
	}

	private IEnumerator Delay(GameObject obj)
	{
		yield return new WaitForSeconds(1f);
		SoundManager.instance.Phagach.Play();
		// No yield follows, so the rest of this method still runs; deactivating stops any other
		// timers that further contacts started.
		base.gameObject.SetActive(false);
		// Destroy takes effect at the end of the frame, so obj's position can still be read below.
		Destroy(obj.gameObject);
		GameObject Nohieuung = Instantiate(this.No, obj.gameObject.transform.position, Quaternion.identity);
		Destroy(Nohieuung, 0.5f);
		GameObject BomGach = Instantiate(this.PrefabBomGachXi, obj.gameObject.transform.position, Quaternion.identity);
		Destroy(BomGach, 0.5f);
		Destroy(base.gameObject);
	}

	private IEnumerator Delaygachroivo(GameObject obj)
	{
		yield return new WaitForSeconds(1f);
		SoundManager.instance.Phagach.Play();
		base.gameObject.SetActive(false);
		Destroy(obj.gameObject);
		GameObject Nohieuung = Instantiate(this.No, obj.gameObject.transform.position, Quaternion.identity);
		Destroy(Nohieuung, 0.5f);
		GameObject BomGach = Instantiate(this.PrefabGachroivo, obj.gameObject.transform.position, Quaternion.identity);
		Destroy(BomGach, 0.5f);
		Destroy(base.gameObject);
	}

	private IEnumerator Delaykovagi()
	{
		yield return new WaitForSeconds(1f);
		SoundManager.instance.Phagach.Play();
		base.gameObject.SetActive(false);
		GameObject Nohieuung = Instantiate(this.No, new Vector2(base.transform.position.x, base.transform.position.y - 0.5f), Quaternion.identity);
		Destroy(Nohieuung, 0.5f);
		Destroy(base.gameObject);
	}
}
