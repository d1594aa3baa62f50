using UnityEngine;

public class TownUI : MonoBehaviour
{
    public void BuildingSelected(Building building)
    {
        var dialog = UIManager.ShowDialog(UIManager.Instance.DialogPrefab) as AdventureDialogUI;
        dialog.Title = building.Type.Name;
        dialog.Text = building.Type.Description;
        dialog.Buttons = new[] { GameUI.OkButton };
    }
}
