using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Static, so the choice made in the menu survives the scene load and Board reads it.
/// </summary>
public static class Players
{
    public static bool IsPlayer2CPU
    {
        get;set;
    }
}

public class LoadSceneOnClick : MonoBehaviour
{
    public void LoadByIndex(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }

    public void AssignIfCPU(bool bIsPlayer2Cpu)
    {
        // Must run before loading the game scene.
        Players.IsPlayer2CPU = bIsPlayer2Cpu;
    }
}
