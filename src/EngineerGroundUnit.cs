/// <summary>
/// Drives a ground unit that leaves its route for the given point once the base has handled a
/// reached trigger zone. Dying stops the Animation at CurrentLod and plays DeathM, Death1 or
/// Death2, chosen by Random.Range(0, 3). The clip's duration then goes to base.Die in place of the
/// caller's timeout. When that Animation is absent, the timeout passes through as given.
/// </summary>
public class EngineerGroundUnit : GroundUnitBase
{
    public override void Init(StageRank unitRank)
    {
        base.Init(unitRank);
    }

    public override void TriggerZoneReached(UnityEngine.Vector3 movementTarget, TriggerObject reachedObject)
    {
        base.TriggerZoneReached(movementTarget, reachedObject);
        MoveFromRouteTo(movementTarget);
    }

    protected override void Die(float timeout = 0)
    {
        if (UnitAnimations != null && CurrentLod >= 0 && UnitAnimations[CurrentLod] != null)
        {
            UnitAnimations[CurrentLod].Stop();
            UnityEngine.AnimationClip ani = null;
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
