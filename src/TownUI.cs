/*
 * Shows the chosen building type's name and description in a message dialog.
 */
using UnityEngine;

public class TownUI : MonoBehaviour
{
    public void BuildingSelected(Building building)
    {
        UIManager.ShowMessage(building.Type.Name, building.Type.Description, null);
    }
}
