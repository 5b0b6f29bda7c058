/*
 * Drives an energy meter. The fill amount shows progress, and a two-state look swaps the bar
 * sprite, background sprite and text color between index 0 (not filled) and index 1 (filled).
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour
{
    public Image _bar;
    public Image _barBg;
    public Text _text;
    public Sprite[] _barSprites;
    public Sprite[] _bgSprites;
    public Color[] _textColors;

    public void SetText(string factor)
    {
        _text.text = factor;
    }

    public void SetProgress(float p)
    {
        // Fill runs from 0 (empty) to 1 (full); for example, 0.25 shows a quarter bar when the
        // image uses a filled type.
        _bar.fillAmount = p;
    }

    /// <summary>
    /// Each of the three arrays needs at least two entries, or index 1 throws.
    /// </summary>
    public void SetStatus(bool isEnergyFilled)
    {
        if (isEnergyFilled)
        {
            _bar.sprite = _barSprites [1];
            _barBg.sprite = _bgSprites [1];
            _text.color = _textColors [1];
        }
        else
        {
            _bar.sprite = _barSprites [0];
            _barBg.sprite = _bgSprites [0];
            _text.color = _textColors [0];
        }
    }
}
