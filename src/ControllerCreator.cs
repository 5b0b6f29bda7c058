/*
 * Spawns one controller prefab at the world origin, picked by GameManager.share.playMode, and does
 * nothing when there is no GameManager or the mode is None.
 */
using UnityEngine;

public class ControllerCreator : MonoBehaviour {
    public GameObject _classicController;
    public GameObject _touramentController;
    public GameObject _singleController;
    public GameObject _newGuideController;
    void Start()
    {
        if(GameManager.share == null || GameManager.share.playMode == ControllerMode.None)
        {
            return;
        }
        
        GameObject controller = null;

        // Each ControllerMode case maps to its own prefab field set in the Inspector.
        switch (GameManager.share.playMode)
        {
            case ControllerMode.NewGuide:
                controller = GameObject.Instantiate(_newGuideController);
                break;

            case ControllerMode.Classic:
                controller = GameObject.Instantiate(_classicController);
                break;

            case ControllerMode.Tourament:
                controller = GameObject.Instantiate(_touramentController);
                break;

            case ControllerMode.Single:
                controller = GameObject.Instantiate(_singleController);
                break;
        }

        // The spawned controller is placed at the origin whatever position its prefab was saved
        // with.
        controller.transform.position = Vector3.zero;
    }   
}
