/*
 * Manages the hoop's random bonus. ShowBonus rolls one bonus from the weighted _probs table, fades
 * in its edge colour and sprite, and tints the hit particles to match. HideBonus clears it again.
 * The _isShowing flag blocks re-rolling and gates the hit effect, and EventBonusShow reports each
 * show or hide to listeners.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class HoopCore : MonoBehaviour {
    /// <summary>
    /// Starts as an empty lambda, so it can be invoked with no subscribers and without a null
    /// check.
    /// </summary>
    public static System.Action<bool> EventBonusShow = (b) => { };

    public static HoopCore share;

    HoopBonusType _bonusType;
    int _value;
    bool _isShowing;

    public int _scorePercent;
    public int _ballPercent;
    public int _timePercent;
    /// <summary>
    /// Percent weights for five outcomes in order: score with value 2, 4 and 6, ball with value 1,
    /// and time with value 5. ShowBonus reads them as consecutive bands of a roll from 1 to 100.
    /// </summary>
    public int[] _probs;

    public Image _hoopEdge;
    public Color[] _edgeColors;
    public Image _bonusImage;
    public Sprite[] _bonusSprites;
    public Transform _playerTargetPos;
    public ParticleSystem[] _goalEffects;
    public ParticleSystem _hitEffect;

    public HoopBonusType BonusType { get { return _bonusType; } }
    public int BonusValue { get { return _value; } }
    public bool IsBonusShow { get { return _isShowing; } }
    public Vector3 PlayerPosition { get { return _playerTargetPos.position; } }

    void Awake()
    {
        share = this;
    }

	// Use this for initialization
    void Start()
    {
        this.HideBonus();
    }

    public void SetPercent(int scorePercent, int ballPercent, int timePercent)
    {
        _scorePercent = scorePercent;
        _ballPercent = ballPercent;
        _timePercent = timePercent;

        // The score share is split evenly across the three score tiers, e.g. 30 gives 10 each;
        // the remainder of the division goes to the first tier, so no share is lost.
        _probs = new int[] { scorePercent / 3 + scorePercent % 3, scorePercent / 3, scorePercent / 3, ballPercent, timePercent };
    }
    /// <summary>
    /// Replaces the table as given. Entries past the fifth still add to the cumulative sum but
    /// never select a bonus.
    /// </summary>
    public void SetPercent(int[] probs)
    {
        _probs = probs;
    }

    public void ShowBonus()
    {
        // Returns early while a bonus is displayed, so no new bonus is rolled until HideBonus
        // runs.
        if (_isShowing)
        {
            return;
        }

        _isShowing = true;
        EventBonusShow(true);

        int color_index = 0;

        // The integer upper bound of Range is exclusive, so the roll runs from 1 to 100.
        int randNumber = UnityEngine.Random.Range(1, 101);
        int lastProb = 0;
        for (int i=0; i < _probs.Length; i++)
        {
            lastProb += _probs[i];
            // Each index owns the band just above the previous cumulative sum. With
            // {10,10,10,20,30}, a roll of 25 falls in index 2 (21 to 30) and gives score 6. With
            // non-negative weights at most one band matches. If the weights sum below the roll,
            // none matches, and the type and value stay as HideBonus left them.
            bool inBand = randNumber > lastProb - _probs[i] && randNumber <= lastProb;
            switch (i)
            {
                case 0:
                    if (inBand)
                    {
                        _bonusType = HoopBonusType.SCORE;
                        color_index = 0;
                        _value = 2;
                        _bonusImage.sprite = _bonusSprites[i];
                    }
                    break;
                case 1:
                    if (inBand)
                    {
                        _bonusType = HoopBonusType.SCORE;
                        color_index = 1;
                        _value = 4;
                        _bonusImage.sprite = _bonusSprites[i];
                    }
                    break;
                case 2:
                    if (inBand)
                    {
                        _bonusType = HoopBonusType.SCORE;
                        color_index = 2;
                        _value = 6;
                        _bonusImage.sprite = _bonusSprites[i];
                    }
                    break;
                case 3:
                    if (inBand)
                    {
                        _bonusType = HoopBonusType.BALL;
                        color_index = 1;
                        _value = 1;
                        _bonusImage.sprite = _bonusSprites[i];
                    }
                    break;
                case 4:
                    if (inBand)
                    {
                        _bonusType = HoopBonusType.TIME;
                        color_index = 0;
                        _value = 5;
                        _bonusImage.sprite = _bonusSprites[i];
                    }
                    break;
            }
        }
        
        // Both images start fully transparent, so the 0.2-second fade always runs up from zero.
        Color edge_color = _edgeColors[color_index];
        edge_color.a = 0f;
        Color bonus_color = _bonusImage.color;
        bonus_color.a = 0f;
        _hoopEdge.color = edge_color;
        _bonusImage.color = bonus_color;

        _hoopEdge.DOFade(1f, 0.2f).SetAutoKill(true);
        _bonusImage.DOFade(1f, 0.2f).SetAutoKill(true);

        // The particles take the opaque edge colour, so hit effects match the bonus tier.
        edge_color.a = 1f;
        ParticleSystem.MainModule main = _hitEffect.main;
        main.startColor = edge_color;
    }

    IEnumerator TimeToHide(int t)
    {
        // Hides only if the bonus is still displayed when the wait ends.
        yield return new WaitForSeconds(t * Time.timeScale);
        if (_isShowing)
        {
            HideBonus();
        }
    }

    public void HideBonus()
    {
        _isShowing = false;
        EventBonusShow(false);

        Color c1 = _hoopEdge.color;
        Color c2 = _bonusImage.color;
        // Alpha is zeroed at once with no tween, unlike the fade used in ShowBonus.
        _hoopEdge.color = new Color(c1.r, c1.g, c1.b, 0f);
        _bonusImage.color = new Color(c2.r, c2.g, c2.b, 0f);

        _bonusType = HoopBonusType.NONE;
        _value = 0;
    }
    public void PlayGoalEffect(int index)
    {
        _goalEffects[index].Play();
    }
    public void PlayHitEffect()
    {
        if (_isShowing)
            _hitEffect.Play();
    }
}
