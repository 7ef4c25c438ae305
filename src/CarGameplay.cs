using UnityEngine;

public class CarGameplay : MonoBehaviour
{
    // The crash flash Image is the first child of this panel.
    public GameObject GameScreen_Panel;
    public GameObject LevelComplete_Panel;
    public GameObject LevelFailed_Panel;
    public GameObject[] Train;

    public void LeveComplete()
    {
        LevelComplete_Panel.SetActive(true);
    }

    public void levelFailed()
    {
        LevelFailed_Panel.SetActive(true);
    }
}
