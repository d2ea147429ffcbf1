using UnityEngine;

/// <summary>
/// Key item; it adds nothing to ItemViewModel.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public class KeyViewModel : ItemViewModel
{
}
