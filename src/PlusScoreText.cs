/*
 * Floating score label. Callers set the score and description text, each with a color picked by
 * index, and AnimationComplete hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlusScoreText : MonoBehaviour {
    public Text _scoreText;
    public Text _descText;

    public Color[] _colors;
    public Color[] _descColors;

    public void AnimationComplete() {
        gameObject.SetActive(false);
    }

    public void SetScore(string content, int colorIndex = 0)
    {
        _scoreText.text = content;
        // colorIndex defaults to 0 and must lie inside the array; otherwise the lookup throws
        // IndexOutOfRangeException. SetDesc has the same rule.
        _scoreText.color = _colors[colorIndex];
    }

    public void SetDesc(string content, int colorIndex = 0)
    {
        _descText.text = content;
        _descText.color = _descColors[colorIndex];
    }
}
