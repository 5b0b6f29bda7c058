using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 翻页视图: holds the card pages side by side under itself, one pageWidth apart, and slides them
/// so the current page sits at the centre.
/// </summary>
public class PageView : MonoBehaviour
{
	public float pageWidth = 600f;
	public float moveTime = 0.3f;

	// Starts as an empty lambda so raising it never throws with no subscribers.
	public event System.Action<int> OnPageChanged = (i) => { };

	private List<GameObject> _pageList = new List<GameObject>();
	private int _currentPage;
	private float _dragStartX;

	/// <summary>
	/// A sideways drag of over 100 pixels turns to the next page (dragged left) or the previous one.
	/// </summary>
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_dragStartX = Input.mousePosition.x;
		}
		if (!Input.GetMouseButtonUp(0) || Mathf.Abs(Input.mousePosition.x - _dragStartX) < 100f)
		{
			return;
		}
		int next = _currentPage + (Input.mousePosition.x < _dragStartX ? 1 : -1);
		SetPage(Mathf.Clamp(next, 0, _pageList.Count - 1), true);
	}

	public void InitPageWithList(List<GameObject> list)
	{
		_pageList = list;
		for (int i=0; i<_pageList.Count; ++i)
		{
			_pageList[i].transform.SetParent(transform, false);
			_pageList[i].transform.localPosition = new Vector3(i * pageWidth, 0f, 0f);
		}
	}

	/// <summary>
	/// Page index goes to the centre and the others lie at their distance from it, e.g. with index 1
	/// page 0 sits one pageWidth to the left.
	/// </summary>
	public void SetPage(int index, bool animated)
	{
		_currentPage = index;
		for (int i=0; i<_pageList.Count; ++i)
		{
			Vector3 pos = new Vector3((i - index) * pageWidth, 0f, 0f);
			if (animated)
			{
				_pageList[i].transform.DOLocalMove(pos, moveTime);
			}
			else
			{
				_pageList[i].transform.localPosition = pos;
			}
		}

		OnPageChanged(index);
	}

	public List<GameObject> GetPageList()
	{
		return _pageList;
	}
}
