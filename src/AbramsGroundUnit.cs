/*
 * A ground unit that, after the base trigger-zone handling, heads off its route toward the given
 * point. On death it plays a random death clip from the Animation at CurrentLod, then runs the
 * base death logic.
 */
using UnityEngine;

public class AbramsGroundUnit : GroundUnitBase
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
        // With no Animation at CurrentLod, base.Die gets the caller's timeout unchanged.
        if(UnitAnimations != null && CurrentLod >= 0 && UnitAnimations[CurrentLod] != null)
        {
            UnitAnimations[CurrentLod].Stop();
            AnimationClip ani = null;
            // Integer Random.Range excludes 3, so each of the three clips has a one-in-three
            // chance.
            switch (UnityEngine.Random.Range(0, 3))
            {                 
                case 0:
                    ani = UnitAnimations[CurrentLod].GetClip(DeathM);
                    break;
                case 1:
                    ani = UnitAnimations[CurrentLod].GetClip(Death1);
                    break;
                default:
                    ani = UnitAnimations[CurrentLod].GetClip(Death2);
                    break;
            }            
            
            UnitAnimations[CurrentLod].Play(ani.name);
            timeout = ani.length;
        }
        base.Die(timeout);
    }
}
