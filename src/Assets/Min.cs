/*
 * When its trigger touches a "gachxi" object, it plays a sound, destroys that object and leaves a
 * PrefabBomGachXi effect that is removed after 0.5 s.
 */
using UnityEngine;

public class Min : MonoBehaviour
{
	public GameObject PrefabBomGachXi;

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
			SoundManager.instance.Phagach.Play();
			Destroy(other.gameObject);
			GameObject BomGach = Instantiate(this.PrefabBomGachXi, other.gameObject.transform.position, Quaternion.identity);
			Destroy(BomGach, 0.5f);
		}
	}
}
