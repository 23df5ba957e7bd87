/*
 * Shows "Player N wins!" using a 1-based N, keeps only the winner in the camera target group, and
 * reloads the active scene four seconds later.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public Text winText;
    public int maxScore = 5;

    public CinemachineTargetGroup cameraControl;

    public void GameIsOver(int playerIndex)
    {
        // The first win stands until the restart; later calls change nothing.
        if (IsInvoking("RestartScene")) return;

        winText.text = "Player " + (playerIndex + 1) + " wins!";

        // Assumes target group entries are ordered by player index.
        for(int i = 0; i < cameraControl.m_Targets.Length; i++)
        {
            if(i == playerIndex)
            {
                continue;
            }
            cameraControl.m_Targets[i].target = null;
        }

        Invoke("RestartScene", 4.0f);
    }

    private void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
