/*
 * Shows the left arrow unless the list is scrolled fully left, and the right arrow unless fully
 * right. Awake applies the starting position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollListArrows : MonoBehaviour {

	public GameObject arrowLeft;
	public GameObject arrowRight;

	public ScrollRect scrollRect;

	void Awake()
	{
		OnScroll (scrollRect.normalizedPosition);
	}

	public void OnScroll(Vector2 pos)
	{
		arrowLeft.SetActive (pos.x > 0f);
		arrowRight.SetActive (pos.x < 1f);
	}

}
