/*
 * Counts a population up and down one at a time; AtCap reports true once the count reaches
 * PopulationLimit, which is 500 unless set otherwise.
 */
using UnityEngine;

public class StressManager : MonoBehaviour
{
    public int CurrentPopulation;
    public int PopulationLimit = 500;

    void Update()
    {
    }

    public int GetPop()
    {
        return CurrentPopulation;
    }

    public void IncreasePop()
    {
        CurrentPopulation++;
    }

    public void DecreasePop()
    {
        CurrentPopulation--;
    }

    public bool AtCap()
    {
        if (CurrentPopulation < PopulationLimit)
        {
            return false;
        }
        return true;
    }
}
