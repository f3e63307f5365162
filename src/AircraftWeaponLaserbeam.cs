/*
 * Places a vertical beam above a ground point for Info.Duration, scrolls its texture and fades its
 * vertex colours each frame, and damages ground units inside its trigger. Init positions the beam
 * and caches the mesh and material that Update animates.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class AircraftWeaponLaserbeam : AircraftSupportWeapon {
    private Mesh mesh;
    private Material LaserBeamMaterial;
    public float uvSpeed = 1f; // Scroll main texture based on time

    private Vector2 uvOffset = Vector2.zero;

    private Color effColor = Color.white;

    public ParticleSystem groundEffectHit;
    public GameObject BeamObject;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        base.Init(owner, from, direction, speed, damage);
        ProjectileType = ProjectileType.ACSLaserBeam;
        // The direction argument serves as the ground point; the beam starts 397 units above it.
        Transform.position = direction + Vector3.up * 397;
        Vector3 v = (Transform.position - GameViewCamera.MainCameraTransform.position);
        v.y = 0;
        // Forward points straight down, while the local up axis faces the camera's horizontal
        // direction from the beam.
        Transform.rotation = Quaternion.LookRotation(Vector3.down, -v.normalized);
        uvOffset = Vector2.zero;
        Transform.Active(false, Info.Duration, true);
        if (groundEffectHit != null)
        {
            groundEffectHit.transform.position = direction;
            groundEffectHit.Clear();
            groundEffectHit.Play();
        }

        if (mesh == null)
        {
            mesh = BeamObject.GetComponent<MeshFilter>().mesh;
        }

        if (LaserBeamMaterial == null)
        {
            LaserBeamMaterial = BeamObject.renderer.sharedMaterial;
        }

        effColor = Color.white;
        AudioManager.PlayAudioClipAtPosition(AudioEvent.Biglaser, Transform.position);
    }

    protected override void Update()
    {
        uvOffset.y += Time.deltaTime * uvSpeed;
        LaserBeamMaterial.mainTextureOffset = uvOffset;
        if (mesh != null)
        {
            // Alpha falls linearly with the scrolled offset: with uvSpeed 1 and Duration 4, after
            // 2 s alpha is 1 - 2/4 = 0.5, reaching 0 at Duration.
            effColor.a = 1 - (uvOffset.y / Info.Duration);
            SetColor(mesh, effColor);
        }
    }
    
    private void SetColor(Mesh mesh, Color effColor)
    {
        Color32[] colors = mesh.colors32;
        // A mesh without vertex colours returns an empty array, so one of vertexCount entries is
        // made before filling.
        if (mesh.colors.Length == 0)
        {
            colors = new Color32[mesh.vertexCount];
        }
        for (int i = 0; i < colors.Length; i++)
        {
                colors[i] = effColor;
        }
         
        mesh.colors32 = colors;
        
    }

    private void OnTriggerEnter(Collider other)
    {
        GroundUnitBase unit = other.gameObject.GetComponent<GroundUnitBase>();
        if (unit != null && !unit.IsDead)
        {
            // Scaling by Time.deltaTime treats Info.Damage as damage per second of contact.
            unit.Hit(Info.Damage * Time.deltaTime);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        GroundUnitBase unit = other.gameObject.GetComponent<GroundUnitBase>();
        if (unit != null && !unit.IsDead)
        {
            unit.Hit(Info.Damage * Time.deltaTime);
        }
    }
}
