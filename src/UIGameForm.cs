using UnityEngine;

/// <summary>
/// The in-game UI: the boss HP bar and the victory panel.
/// </summary>
public class UIGameForm : MonoBehaviour
{
    public static UIGameForm Instance;
    public static bool IsGamePause = false;

    public GameObject bossHpBar;
    public GameObject victoryPanel;
    [HideInInspector]
    public float bossHpPer = 1f;

    void Awake()
    {
        Instance = this;
    }

    public void UpdateBossHpPer(float per)
    {
        bossHpPer = per;
        bossHpBar.SetActive(true);
    }

    public void BossDead()
    {
        bossHpBar.SetActive(false);
    }

    public void ShowVictory()
    {
        victoryPanel.SetActive(true);
    }
}
