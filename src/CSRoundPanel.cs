/*
 * Shows the current round number, then after about two real seconds starts play on the controller.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CSRoundPanel : MonoBehaviour {
    public ChampionshipsController _controller;
    public Text _roundText;

    void OnEnable() {
        _roundText.text = "Round " + _controller.Round;

        StartCoroutine( Timer() );
    }

    IEnumerator Timer() {
        yield return new WaitForSeconds( 2 * Time.timeScale );

        _controller.Play();
    }
}
