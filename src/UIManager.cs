using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public GameMenuUI GameMenu;
    public AdventureDialogUI DialogPrefab;

    private void Awake()
    {
        Instance = this;
    }

    public static UIDialog ShowDialog(UIDialog prefab)
    {
        return Instantiate(prefab) as UIDialog;
    }
}
