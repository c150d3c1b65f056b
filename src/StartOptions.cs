using System;
using UnityEngine;

/// <summary>
/// Start button of the game scene; towers and the computer opponent listen to OnStarted.
/// </summary>
public class StartOptions : MonoBehaviour
{
    public event Action OnStarted = () => { };

    // Called by the scene's start button.
    public void StartGame()
    {
        OnStarted();
    }
}
