/*
 * Keeps a static reference to the started instance so other code can spawn the melon explosion
 * prefab as a child of it.
 */
using UnityEngine;

public class Explosions : MonoBehaviour {

	public static Explosions instance;
	public GameObject MelonExplosion;
	
	// Use this for initialization
	void Start () {
        instance = this;
	}

    public void DoMelonExplosion(Vector3 pos)
	{
		Instantiate(MelonExplosion, pos + new Vector3(0,0,-10), Quaternion.identity, transform);
	}
}
