/*
 * Shows one indicator dot per scroll list item and fills the dot of whichever item the list snaps
 * to. Init, run from Start, counts the items, registers the snap callback and creates the dots as
 * children.
 */
using UnityEngine;

public class DotController : MonoBehaviour
{
	
	public GameObject dotPrefab;
	public UIScrollList scrollList;
	
	public float dotOffset = 0.5f;
	
	private PackedSprite[] m_dots;
	private int m_dotCount;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	public void Init()
	{
		m_dotCount = scrollList.sceneItems.Length;
		scrollList.AddItemSnappedDelegate(ScrollistDelegate);
		CreateDots();
	}
	
	private void ScrollistDelegate(IUIListObject item)
	{
		ChangeSelectedDot(scrollList.SnappedItem.Index);
	}
	
	public void CreateDots()
	{
		if(scrollList != null)
		{
			m_dots = new PackedSprite[m_dotCount];
			
			for(int i = 0 ; i < m_dotCount ; i++)
			{
				GameObject dot = (GameObject)Instantiate(dotPrefab);
				dot.transform.parent = transform;
				// Example: 3 dots with offset 0.5 sit at -0.75, -0.25 and 0.25.
				dot.transform.localPosition = new Vector3(-(m_dotCount*dotOffset)/2 + dotOffset*i, 0, 0);
				m_dots[i] = dot.GetComponent<PackedSprite>();
				
			}
			
			if(m_dotCount > 0)
				ChangeSelectedDot(0);
		}
	}
	
	private void ChangeSelectedDot(int index)
	{
		foreach(PackedSprite sprite in m_dots)
		{
			// Every dot is emptied first so that only the selected one shows full.
			sprite.PlayAnim("empty");	
		}
		
		m_dots[index].PlayAnim("full");
	}
}
