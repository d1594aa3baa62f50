/*
 * Links a clickable building object to its TownUI ancestor: clicks become building selections, and
 * each frame, while that UI is enabled, a tooltip is set over a screen rectangle derived from the
 * object's position and scale.
 */
using UnityEngine;

public class BuildingUI : MonoBehaviour
{
	public Building Building;

	private TownUI m_townUI;

    public Rect ScreenRect;

	// Use this for initialization
	private void Start()
	{
	    Transform t = transform;
		// Checks this object first, then each parent upward.
		do
		{
            m_townUI = t.GetComponent<TownUI>();
            t = t.parent;
		} while (m_townUI == null);

        // For example, position x 100 and scale x 20 give a left edge of (-100+1600)/10 - 10 =
        // 140.
        ScreenRect = new Rect(
            (-transform.position.x + 1600) / 10 - transform.localScale.x * 0.5f, 
            (transform.position.z + 1200) / 10 - transform.localScale.z * 0.5f,
            transform.localScale.x, 
            transform.localScale.z
            );
	}

	private void OnMouseUpAsButton()
	{
		m_townUI.BuildingSelected(Building);
	}

    private void Update()
    {
        if (m_townUI.enabled)
        {
            string myToolTip = Building.Type.ToolTip;
            // An empty tooltip falls back to the building type's name.
            if (string.Empty == myToolTip)
                myToolTip = Building.Type.Name;

            ToolTipUI.SetToolTip(ScreenRect, myToolTip);
        }
    }

}
