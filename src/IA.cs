using RTS.Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Computer opponent that sends all units from a random tower it owns at a random target every 5 to
/// 10 seconds.
/// </summary>
public class IA : MonoBehaviour
{
    [SerializeField] private GameManager gameManager;
    [SerializeField] private StartOptions start;

    [SerializeField]
    List<Tower> towers = new List<Tower>();
    private List<Tower> MyTowers {get 
        {
            return towers.Where(t => t.Settlement.Owner == gameManager.AI).ToList();
        } 
    }

    private List<Tower> NotMyTowers
    {
        get
        {
            return towers.Where(t => t.Settlement.Owner != gameManager.AI).ToList();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Removing before adding keeps the handler from being attached twice.
        start.OnStarted -= Start_OnStarted;
        start.OnStarted += Start_OnStarted;
        Start_OnStarted();

    }

    private void Start_OnStarted()
    {
        // Coroutines started by name can be stopped by name, so a restart does not leave two loops
        // running.
        StopCoroutine("MakeMovement");
        StartCoroutine("MakeMovement");
    }

    public IEnumerator MakeMovement()
    {
        // Keeps looping while the first AI-owned tower plays; the loop ends once the AI owns no
        // towers.
        while (MyTowers.FirstOrDefault()?.IsPlaying == true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
            // Targets can be neutral or player towers.
            var enemyTower = NotMyTowers.Shuffle().FirstOrDefault();
            var myTower = MyTowers.Shuffle().FirstOrDefault();
            // No move when the AI owns every tower, or lost its last one during the wait.
            if (enemyTower == null || myTower == null)
            {
                continue;
            }
            myTower.Settlement.TargetTower = enemyTower.Settlement.Position;
            myTower.Settlement.ReleaseAllMinions();
        }
    }
}
