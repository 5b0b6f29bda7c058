/*
 * Switches UI panels by driving an Animator bool named Open. One main panel and one sub-panel can
 * be open at a time, and opening a new one closes the previous one. Closing clears the bool, and a
 * coroutine deactivates the panel once its animator reaches the Closed state, or at once if it has
 * no controller. The manager also remembers the UI selection from before a main panel opened and
 * restores it on close. LateUpdate and VideoCallback_Ball tie a video icon to a reward ladder kept
 * in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;

public class PanelManager : MonoBehaviour
{
    public Animator initiallyOpen;                                  // Animator that is initially open

    /// <summary>
    /// Must be set by OnEnable before any open or close call, since every SetBool and GetBool here
    /// uses it.
    /// </summary>
    private int m_OpenParameterId;                                  // Hash ("Open")
    private Animator m_Open;                                        // Currently open animator
    private Animator m_SubOpen;                                     // Currently SubOpen open animator
    private GameObject m_PreviouslySelected;                        // Previously UI item that were selected

    private const string k_OpenTransitionName = "Open";             
    private const string k_ClosedStateName = "Closed";

    public float pressIconTime;

    public void OnEnable() {
        m_OpenParameterId = Animator.StringToHash(k_OpenTransitionName);

        if (initiallyOpen == null)
            return;

        OpenPanel(initiallyOpen);
	}

    public void OpenPanel(Animator anim)
    {
        // Reopening the panel that is already open does nothing, so its animation is not
        // restarted.
        if (m_Open == anim || anim == null)
            return;

        Debug.Log("+++ OpenPanel.name:" + anim.gameObject.name);
        // The panel name picks the ad icon: Panel_Items shows the first icon, the shop and
        // currency panels hide the video icon, and other panels leave it unchanged.
        if (anim.gameObject.name.Equals("Panel_Items"))
        {
            Adunion4Unity.Instance.ShowFirstIcon();
        }
        else if (
            anim.gameObject.name.Equals("Panel_Energy") ||
            anim.gameObject.name.Equals("Panel_Cash") ||
            anim.gameObject.name.Equals("Panel_Coin") ||
            anim.gameObject.name.Equals("Panel_Shop")
        ) {
            Adunion4Unity.Instance.HiddenVideoIcon();
        }

        anim.gameObject.SetActive(true);
        // The selection is captured before CloseCurrent, which restores the older selection and
        // would otherwise overwrite it.
        var go = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

        // The last sibling is drawn on top of the other children of the same parent.
        anim.transform.SetAsLastSibling();

        CloseCurrent();

        m_PreviouslySelected = go;
        m_Open = anim;
        if (m_Open.runtimeAnimatorController != null) {
            m_Open.SetBool(m_OpenParameterId, true);
        }

        // Focus goes to the first active, interactable control, or to null when there is none.
        GameObject firstSelectable = FindFirstEnabledSelectable(anim.gameObject);
        SetSelected(firstSelectable);
    }

    public void OpenSubPanel(Animator anim)
    {
        // An already active panel is also skipped, so a sub-panel still playing its close
        // animation cannot be reopened until the coroutine has deactivated it.
        if (anim == null || anim == m_SubOpen || anim.gameObject.activeSelf)
            return;

        Debug.Log("+++ PanelManager.name:" + anim.gameObject.name);
        anim.gameObject.SetActive(true);

        anim.transform.SetAsLastSibling();

        // Runs after activation; anim differs from m_SubOpen here, so only the previous sub-panel
        // is closed.
        CloseCurrentSubPanel();

        m_SubOpen = anim;
        if (anim.runtimeAnimatorController != null) {
            anim.SetBool(m_OpenParameterId, true);
        }
    }

    public void CloseSubPanel(Animator anim)
    {
        // Inactive panels are ignored. Any accepted call clears m_SubOpen, even when the animator
        // passed in is not the current sub-panel.
        if (anim == null || !anim.gameObject.activeSelf )
            return;

        if (anim.runtimeAnimatorController != null) {
            anim.SetBool(m_OpenParameterId, false);
        }

        StartCoroutine(DisablePanelDeleyed(anim));
        m_SubOpen = null;
    }

    public void CloseCurrentSubPanel()
    {
        if (m_SubOpen != null) {
            CloseSubPanel(m_SubOpen);
        }
    }

    public void ButtonClick(){
        GameSoundController.share.PlayButton ();
    }

    static GameObject FindFirstEnabledSelectable(GameObject gameObject)
    {
        GameObject go = null;
        // The true argument includes inactive children in the search; the IsActive check below
        // then skips them.
        var selectables = gameObject.GetComponentsInChildren<UnityEngine.UI.Selectable>(true);
        foreach (var selectable in selectables) {
            if (selectable.IsActive () && selectable.IsInteractable ()) {
                go = selectable.gameObject;
                break;
            }
        }
        return go;
    }

    public void CloseCurrent()
    {
        if (m_Open == null)
            return;

        if (m_Open.runtimeAnimatorController != null) {
            m_Open.SetBool (m_OpenParameterId, false);
        }
        // The selection goes back to what was selected before this panel opened.
        SetSelected(m_PreviouslySelected);

        Debug.Log ("+++ Close name:" + m_Open.name);

        StartCoroutine(DisablePanelDeleyed(m_Open));
        m_Open = null;
    }

    public void CloseCurrentImmediate()
    {
        if (m_Open == null)
            return;

        // Skips the close animation and does not restore the previous selection.
        m_Open.gameObject.SetActive(false);
        m_Open = null;
    }

    IEnumerator DisablePanelDeleyed(Animator anim)
    {
        bool closedStateReached = false;
        bool wantToClose = true;
        if (anim.runtimeAnimatorController != null) {
            // Waits frame by frame until the Closed state is reached outside a transition on layer
            // 0, or until the Open bool is set again.
            while (!closedStateReached && wantToClose) {
                if (!anim.IsInTransition (0)) {
                    closedStateReached = anim.GetCurrentAnimatorStateInfo (0).IsName (k_ClosedStateName);
                }

                // If the panel was reopened in the meantime, wantToClose turns false and the panel
                // is left active.
                wantToClose = !anim.GetBool (m_OpenParameterId);

                yield return new WaitForEndOfFrame ();
            }
        }

        if (wantToClose)
            anim.gameObject.SetActive (false);

        yield return 0;
    }

    private void SetSelected(GameObject go)
    {
        // The selection is kept only with a StandaloneInputModule; under any other input module it
        // is cleared right after being set, so no control stays highlighted.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(go);

        var standaloneInputModule = UnityEngine.EventSystems.EventSystem.current.currentInputModule as UnityEngine.EventSystems.StandaloneInputModule;
        if (standaloneInputModule != null)
            return;

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
    }

	void LateUpdate(){
        // Checked every frame. When CheckInVideoIconArea reports true and the current icon name
        // contains fire, sun or reward, the video ad is shown and VideoCallback_Ball is registered
        // for its result.
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            if (Adunion4Unity.currentIcon.Contains("fire")
                || Adunion4Unity.currentIcon.Contains("sun")
                || Adunion4Unity.currentIcon.Contains("reward"))
            {
                Adunion4Unity.Instance.ShowVideoAd("19");
                AdVedioCallBack.Instance.SetCallback(VideoCallback_Ball);
            }
		}
	}

    public void VideoCallback_Ball()
    {
        // With the defaults (sun 1, fire 3), the first reward gives the sun ball and sets sun to
        // 0. The next two count fire down to 2, then 1. The fourth takes fire from 1 to 0 and
        // gives the fire ball. Every later reward pays 500 coins and 5 cash.
        int sun = PlayerPrefs.GetInt("sun", 1);
        int fire = PlayerPrefs.GetInt("fire", 3);
        if (sun > 0)
        {
            PlayerPrefs.SetInt("sun", 0);
            Adunion4Unity.Instance.Toast("Congratulation! Get the sun ball !");
            Adunion4Unity.Instance.ShowFirstIcon();
        }
        else if (fire > 1)
        {
            Adunion4Unity.Instance.Toast("Left: " + (fire - 1) + "to get the fire ball !");
            PlayerPrefs.SetInt("fire", fire - 1);
            Adunion4Unity.Instance.ShowFirstIcon();
        }
        else if (fire > 0)
        {
            PlayerPrefs.SetInt("fire", fire - 1);
            Adunion4Unity.Instance.Toast("Congratulation! Get the fire ball !");
            Adunion4Unity.Instance.ShowFirstIcon();
        }
        else
        {
            // This final branch is the only one that does not show the first icon again.
            GlobalData.share.AddUserMoney(MoneyType.Coin, 500);
            GlobalData.share.AddUserMoney(MoneyType.Cash, 5);
            Adunion4Unity.Instance.Toast("Congratulation! Get 500 coins and 5 cash !");
        }
    }
}
