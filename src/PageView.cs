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
