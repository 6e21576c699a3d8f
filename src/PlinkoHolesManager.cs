/*
 * Holds one base multiplier per hole, eleven values that are larger at the edges. SetStartMult
 * adds the artefact bonus to the three middle values and pushes every value to the hole at the
 * same index.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class PlinkoHolesManager
{
    private Plinko _plinko;
    private List<PlinkoHole> _holes;

    private List<int> startMultipliers = new List<int> { 8, 4, 3, 2, 1, 1, 1, 2, 3, 4, 8 };
    
    
    public PlinkoHolesManager(Plinko plinko, List<PlinkoHole> holes)
    {
        _plinko = plinko;
        _holes = holes;
    }

    public void SetStartMult()
    {
        // The bonus is added into this stored list, so each call stacks it again. With a bonus of
        // 2, the middle becomes 3, 3, 3.
        startMultipliers[4] += G.GameState.artefactsData.plusCenterPlinko;
        startMultipliers[5] += G.GameState.artefactsData.plusCenterPlinko;
        startMultipliers[6] += G.GameState.artefactsData.plusCenterPlinko;
        
        UpdateMultipliers(startMultipliers);
    }

    private void UpdateMultipliers(List<int> values)
    {
        // Needs at least as many values as there are holes; extra values are ignored.
        for (int i = 0; i < _holes.Count; i++)
        {
            _holes[i].UpdateMultiplier(values[i]);
        }
    }
}
