/*
 * A ground unit that moves off its route toward the given point after the base trigger-zone
 * handling; Init and Die only pass through to the base.
 */
using UnityEngine;

public class GiantGroundUnit : GroundUnitBase
{
    public override void Init(StageRank unitRank)
    {
        base.Init(unitRank);
    }

    public override void TriggerZoneReached(Vector3 movementTarget, TriggerObject reachedObject)
    {
        base.TriggerZoneReached(movementTarget, reachedObject);
        MoveFromRouteTo(movementTarget);
    }

    protected override void Die(float timeout = 0)    
    {
        base.Die(timeout);
    }
}
