/*
 * Level-select entry: a level number and a high-score label filled by MainMenu.
 */
using UnityEngine;

public class LevelSelectItem : MonoBehaviour
{
	public int LevelNumber;
	public TextMesh HighScoresText;
}
