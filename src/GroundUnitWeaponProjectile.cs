/*
 * Shows a fired ground-unit shot as a moving bullet mesh plus a muzzle smoke sprite. Init runs
 * each time the helper's pool hands out this projectile, Update moves the bullet and fades its
 * vertex colours, and the smoke is hidden after effShotDuration.
 */
using UnityEngine;

public class GroundUnitWeaponProjectile : ProjectileBase
{
    public float effSmokeDuration;
    public float effShotDuration;
    public Transform bulletTrans;
    public Transform smokeTrans;
    public Color InitialEffColor;
    public Color TargetEffColor;
    
    private Mesh bulletMesh;
    private float elapsedTime;
    private Renderer smokeRenderer;
    
    /// <summary>
    /// The smoke is parented to this projectile and reset for the camera-facing setup, then
    /// reparented at the end to the owner's effect point so it sits at the muzzle; the mesh and
    /// renderer are fetched only on first use and kept across reuses.
    /// </summary>
    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        smokeTrans.parent = Transform;
        smokeTrans.localPosition = Vector3.zero;
        ProjectileType = ProjectileType.Bullet;
        base.Init(owner, from, direction, speed, damage);
        if (bulletMesh == null)
        {
            bulletMesh = bulletTrans.GetComponent<MeshFilter>().mesh;
        }
        if (smokeRenderer == null)
        {
            smokeRenderer = smokeTrans.renderer;
        }
        smokeRenderer.enabled = true;
        UnityBehaviour.Active(smokeTrans, false, effSmokeDuration, true);
        smokeTrans.LookAt(GameViewCamera.MainCameraTransform);
        // A random roll about the smoke's forward axis varies the look of successive shots.
        smokeTrans.RotateAround(smokeTrans.forward, UnityEngine.Random.Range(0, 360));

        UnityBehaviour.Active(Transform, true, true);
        UnityBehaviour.Active(Transform, false, effSmokeDuration, true);

        bulletTrans.position = from;
        bulletTrans.forward = Direction;
        
        elapsedTime = 0f;

        if (owner != null && owner is GroundUnitWeapon)
        {
            smokeTrans.parent = ((GroundUnitWeapon) owner).GetEffPointTransform(true);
            smokeTrans.localPosition = Vector3.zero;
        }
    }

    protected override void Update()
    {
        elapsedTime += Time.deltaTime;
        // Straight-line travel along the bullet's forward at the pooled speed; this Update runs no
        // physics step.
        bulletTrans.position += bulletTrans.forward*Time.deltaTime*speed;
        UpdateMeshColors();
        if (elapsedTime > effShotDuration)
        {
            smokeRenderer.enabled = false;
        }
    }

    protected override void UpdatePhysics(float fwdStepMngt, bool DisableWhenHit = true, float DisableTime = 0f)
    {
        Debug.LogWarning("Warning: UpdatePhysics called in GroundUnitProjectile. Fix it");
    }
    
    /// <summary>
    /// The lerp factor is elapsed time over effSmokeDuration, and Color.Lerp clamps it, so e.g. 0.5
    /// s of 2 s gives 25% of the way to TargetEffColor and anything past 2 s stays there. A mesh
    /// without colours gets an array sized to its vertex count.
    /// </summary>
    private void UpdateMeshColors()
    {
        var colors = bulletMesh.colors32;
        if (colors.Length == 0)
        {
            colors = new Color32[bulletMesh.vertexCount];
        }
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = Color.Lerp(InitialEffColor, TargetEffColor, elapsedTime/effSmokeDuration);
        }
        bulletMesh.colors32 = colors;
    }

}
