/*
 * On start, turns on every object in Objects in array order within one frame, counting them in
 * load_index, then yields once.
 */
using UnityEngine;
using System.Collections;


public class SceneLoadingCore : MonoBehaviour {

	public GameObject[] Objects;

	private int load_index;


	void Start()
	{
		StartCoroutine (loadObject ());
	}

	private IEnumerator loadObject()
	{
		foreach(var ob in Objects)
		{
			ob.SetActive (true);
			load_index++;
		}
		yield return 0;
	}
}
