/// <summary>
/// A foot unit that, after the base handles a reached trigger zone, moves off its route toward the
/// given point; its Update and Init only defer to the base. On death it stops the Animation at
/// CurrentLod, turns the unit by a random amount about the up axis, and plays one of three death
/// clips chosen with equal odds. That clip's length goes to base.Die as the timeout. Without the
/// Animation, neither the turn nor the clip happens and the caller's timeout is used.
/// </summary>
public class InfantryGroundUnit : GroundUnitBase
{
    public override void Init(StageRank unitRank)
    {
        base.Init(unitRank);
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void Die(float timeout = 0)
    {
        if (UnitAnimations != null && CurrentLod >= 0 && UnitAnimations[CurrentLod] != null)
        {
            UnitAnimations[CurrentLod].Stop();
            UnityEngine.AnimationClip ani = null;
            this.Transform.RotateAround(UnityEngine.Vector3.up, UnityEngine.Random.Range(0, 360));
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

    public override void TriggerZoneReached(UnityEngine.Vector3 movementTarget, TriggerObject reachedObject)
    {
        base.TriggerZoneReached(movementTarget, reachedObject);
        MoveFromRouteTo(movementTarget);
    }
}
