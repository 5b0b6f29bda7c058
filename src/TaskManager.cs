/*
 * Exposes the latest instance as the static share on Awake and clears _currentTask at Start.
 */
using UnityEngine;

public class TaskManager : MonoBehaviour {

    public static TaskManager share;

    public TaskProfile _currentTask;

    void Awake()
    {
        share = this;
    }

	// Use this for initialization
	void Start () {

        _currentTask = null;
	}
}
