/*
 * A Reciver that fires at the player while a Notifier reports them seen: NotifyOnPlayerSeen sets
 * alerted and NotifyOnPlayerLost clears it. While alerted, Update counts down ShootingDelay
 * between shots aimed at a random point within one unit of the player. Each shot spawns a Bullet
 * moving at BulletSpeed toward that point and holds the animator's shooting State for a moment.
 */
using Assets.Scripts.Utilities;
using UnityEngine;

public class Turret : Reciver {


    public GameObject Bullet;
    public float BulletSpeed = 4.5f;
    public float ShootingDelay = 0.5f;
    public Animator TurretAnimator;
    public Transform Camera;

    private GameObject player;
    private PlayerController playerController;
    private bool alerted = false;
    /// <summary>
    /// Starts at 0, so the first shot comes on the first alerted frame and then one every
    /// ShootingDelay seconds.
    /// </summary>
    private float timeToShoot = 0;
    private bool shooting = false;

    // Use this for initialization
    public void Start () {
        player = PlayerController.Instance.gameObject;
    }
	
	// Update is called once per frame
	public void Update () {
        UpdateAnimator();
        if (alerted)
        {
            timeToShoot -= Time.deltaTime;
            if(timeToShoot <= 0)
            {
                // The random offset is inside a sphere of radius 1, so shots can also miss
                // vertically.
                Shoot(player.transform.position + Random.insideUnitSphere * 1);
                timeToShoot = ShootingDelay;
            }
        }
    }

    public override void NotifyOnPlayerSeen(PlayerController playerController)
    {
        base.NotifyOnPlayerSeen(playerController);
        Debug.Log("see");
        alerted = true;
        this.playerController = playerController;
    }

    public override void NotifyOnPlayerLost(PlayerController playerController)
    {
        base.NotifyOnPlayerLost(playerController);
        Debug.Log("not see");
        alerted = false;
    }

    void Shoot(Vector3 target)
    {
        GameObject bullet = Instantiate(Bullet, transform.position, Quaternion.Euler(60, 0, 0)) as GameObject;
        bullet.GetComponent<Rigidbody>().velocity = (target - transform.position).normalized * BulletSpeed;
        AudioManager.Instance.PlayClip(AudioManager.Instance.ShotTurret);
        TurretAnimator.SetFloat("State", 2);
        shooting = true;
        // Sets State back to 1 after 0.1 s; until then UpdateAnimator keeps the shooting pose.
        DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            shooting = false;
            TurretAnimator.SetFloat("State", 1);
        }, 0.1f);
    }

    void UpdateAnimator()
    {
        // The cross product's y equals the X of Camera.forward: positive X keeps scale 1, while
        // negative X, or facing straight along +Z, mirrors the sprite.
        if (Vector3.Angle(new Vector3(0, 0, 1), Camera.forward) *
        Mathf.Sign(Vector3.Cross(new Vector3(0, 0, 1), Camera.forward).y) > 0)
            TurretAnimator.transform.localScale = new Vector3(1, 1, 1);
        else
            TurretAnimator.transform.localScale = new Vector3(-1, 1, 1);
        // The negated unsigned angle gives values from 0 to -180.
        TurretAnimator.SetFloat("Direction", Vector3.Angle(new Vector3(0, 0, 1), Camera.forward) * -1);

        // While the shot pose is held, the idle or alert State is left untouched.
        if (shooting)
            return;
        if (alerted)
            TurretAnimator.SetFloat("State", 1);
        else
            TurretAnimator.SetFloat("State", 0);
    }
}
