/*
 * Hides its own GameObject by deactivating it whenever Hide is called.
 */
using UnityEngine;

public class AnimateComplete : MonoBehaviour {
	public void Hide()
	{
        this.gameObject.SetActive(false);      
	}
}
