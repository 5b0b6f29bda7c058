/*
 * Loading screen that loads the scene GameSceneManager names as next, asynchronously and with
 * activation held back. A percentage label counts up by at most one per frame toward the real
 * progress, and at 100 the scene is allowed to activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour {
    public Text processText;

	AsyncOperation async;

    int _nowprocess = 0;
    bool _isOver = false;

    void Start()
    {
        GameSDKManager.share.ShowBanner(false);
        GameBMGController.share.PlayInGame();

        _nowprocess = 0;
        SetLoadingPercentage(0);
        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        async = SceneManager.LoadSceneAsync(GameSceneManager.share.NextScene);
        async.allowSceneActivation = false;
        yield return async;
    }

	IEnumerator StartLoading()
	{
		int displayProgress = 0;
		int toProgress = 0;

		AsyncOperation op = SceneManager.LoadSceneAsync(GameSceneManager.share.NextScene);
		op.allowSceneActivation = false;

		// Follows the same rule of treating 0.9 as finished, but runs as a single coroutine with
		// one frame's wait per percent step.
		while (op.progress < 0.9f)
		{
			toProgress = (int)(op.progress * 100);

			while (displayProgress < toProgress)
			{
				displayProgress++;
				SetLoadingPercentage(displayProgress);

				yield return new WaitForEndOfFrame();
			}

			yield return null;
		}

		toProgress = 100;
		op.allowSceneActivation = true;

		while (displayProgress < toProgress)
		{
			++displayProgress;
			SetLoadingPercentage(displayProgress);
			yield return new WaitForEndOfFrame();
		}

		yield return op;
	}

    void SetLoadingPercentage(int p)
    {
        processText.text = p.ToString() + "%";
    }

    void Update()
    {
		if (async == null)
			return;

        uint toProgress;

        // Unity's progress stops at 0.9 while activation is held, so that point is shown as 100.
        // Below it, progress 0.45 becomes a target of 45.
        if (async.progress < 0.9f)
            toProgress = (uint)(async.progress * 100);
        else
            toProgress = 100;

        if (_nowprocess < toProgress)
            _nowprocess++;

        SetLoadingPercentage(_nowprocess);

        // _isOver is set only by LoadingOver, which activates the scene itself through Over.
        if (_nowprocess == 100 && !_isOver)
            async.allowSceneActivation = true;
    }

    void LoadingOver()
    {
        _isOver = true;
        StartCoroutine(Over());
    }

    IEnumerator Over()
    {
		async.allowSceneActivation = true;
        yield return async;
    }
}
