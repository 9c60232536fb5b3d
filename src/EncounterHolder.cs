/*
 * Groups the ObstacleHolder children of an object into one encounter and drives them together.
 * Awake collects the holders once. InitEncounter resets the flags and the powerup counter.
 * ActivateEncounter activates every holder, picks powerups unless the game is in frenzy, and
 * applies the game's wrecking-ball state. DestroyEncounter destroys every holder and marks the
 * encounter destroyed.
 */
using System.Collections.Generic;

using UnityEngine;

public class EncounterHolder : MonoBehaviour
{
    public List<ObstacleHolder> obstacleHoldersList;

    public bool destroyed;
    public bool wreckingActivated;
    public int powerupsPerEncounter;
    public int powerupsInitialized;

    private void Awake()
    {
        obstacleHoldersList = new List<ObstacleHolder>();
        foreach (var obstacleHolder in GetComponentsInChildren<ObstacleHolder>())
            obstacleHoldersList.Add(obstacleHolder);

        wreckingActivated = false;
        destroyed = false;
    }

    public virtual void InitEncounter(Color32 color)
    {
        wreckingActivated = false;
        destroyed = false;

        powerupsInitialized = 0;

        foreach (var obstacle in obstacleHoldersList)
            obstacle.InitObstacle(color);
    }

    public virtual void ActivateEncounter()
    {
        foreach (var obstacle in obstacleHoldersList)
            obstacle.ActivateObstacle();

        if (!QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isFrenzy)
            ChoosePowerUp();

        SetWreckingBall(QUADETRA.QUADETRAUtils.SingletonGO<GameManager>.Instance.isWreckingBall);
    }

    public virtual void DestroyEncounter(bool testCount = true)
    {
        foreach (var obstacle in obstacleHoldersList)
            obstacle.DestroyObstacle();

        destroyed = true;
        wreckingActivated = false;
    }

    public void SetWreckingBall(bool set)
    {
        foreach (var obstacleHolder in obstacleHoldersList)
            obstacleHolder.SetObstaclesTrigger(set);

        if (set)
            wreckingActivated = true;
        else
            wreckingActivated = false;
    }

    public void ChoosePowerUp()
    {
        // With no holders there is nothing to index, so the method returns before any pick.
        if (obstacleHoldersList.Count == 0)
            return;

        // Holders are drawn with replacement, so one holder can be picked more than once, and a
        // powerupsPerEncounter of 0 picks none.
        for (int i = 0; i < powerupsPerEncounter; i++)
        {
            int obstacleHolderIndex = Random.Range(0, obstacleHoldersList.Count);
            obstacleHoldersList[obstacleHolderIndex].ChoosePowerupCube();
        }
    }

    public void RechoosePowerUp()
    {
        if (obstacleHoldersList.Count == 0)
            return;

        // Adds at most one pick per call, and only while powerupsInitialized, which InitEncounter
        // resets to zero, is below powerupsPerEncounter.
        if (powerupsInitialized < powerupsPerEncounter)
        {
            int obstacleHolderIndex = Random.Range(0, obstacleHoldersList.Count);
            obstacleHoldersList[obstacleHolderIndex].ChoosePowerupCube();
        }
    }
}
