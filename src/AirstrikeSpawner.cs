/*
 * Turns an airstrike special into a spawned aircraft. It listens for SpecialUsed with a count of 1
 * and takes the target from OnTargetChanged or, when none is set, the nearest living non-player
 * Health around the registered player. It then spawns AircraftPrefab near the main camera with
 * that target in its behavior tree. When there is no live target or the cooldown has not passed,
 * it gives one airstrike back to Account instead.
 */
using UnityEngine;
using WelbeVel;
using BehaviorDesigner.Runtime;

public class AirstrikeSpawner : MonoBehaviour
{
    #region Inspector
    public GameObject AircraftPrefab;
    #endregion

    #region Fields
    private Transform currentTarget;
    private float previousFireTime;
    private float fireCooldown = 3f;
    private float primaryFireCooldown = 1f;
    private bool primaryFireAirstrike;

    public GameObject[] enableOnPrimaryFire;

    protected Transform player;
    #endregion

    #region Unity
    void OnEnable()
    {
        EventManager.OnSpecialUsed += EventManager_OnSpecialUsed;
        EventManager.OnTargetChanged += EventManager_OnTargetChanged;
        EventManager.OnRegisterPlayer += RegisterPlayer;
        // Starting the timer on enable means a strike requested within the first 3 seconds is
        // refused and refunded.
        previousFireTime = Time.time;
    }

    protected virtual void RegisterPlayer(Transform trans)
    {
        player = trans;
    }

    void OnDisable()
    {
        EventManager.OnSpecialUsed -= EventManager_OnSpecialUsed;
        EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
        EventManager.OnRegisterPlayer -= RegisterPlayer;
        primaryFireAirstrike = false;
    }
    #endregion

    #region Events
    private void EventManager_OnSpecialUsed(SpecialType type, int amount)
    {
        // Any other amount is ignored, with no refund.
        if (type == SpecialType.Airstrike && amount == 1)
        {
            FireAirstrike();
        }
    }

    void EventManager_OnTargetChanged(Transform target)
    {
        currentTarget = target;
    }
    #endregion

    #region Airstrike
    /// <summary>
    /// Fires the airstrike.
    /// </summary>
    private void FireAirstrike()
    {
        if (currentTarget == null)
        {
            // Needs a registered player; with none, player.position throws.
            currentTarget = FindClosedTarget(player);
        }

        // The strike is refused while previousFireTime plus the cooldown is still ahead: after a
        // strike at 10 s with the 3 s cooldown, a request at 12 s fails and one airstrike is added
        // back to the count Account already spent.
        if (currentTarget == null || TargetDead(currentTarget) || previousFireTime + (primaryFireAirstrike == false ? fireCooldown : primaryFireCooldown) > Time.time)
        {
            if (primaryFireAirstrike == false)
            {
                Account.Instance.SpecialPowerAmounts[SpecialType.Airstrike] += 1;
            }

            return;
        }

        if (currentTarget != null)
        {
            previousFireTime = Time.time;
            Transform camera = Camera.main.transform;
            // The spawn point sits 10 units behind the camera, shifted up to 200 units sideways at
            // random, and 20 units above the camera, facing the camera's yaw only.
            Vector3 spawnPoint = camera.position + (-10 * camera.forward) + UnityEngine.Random.Range(-200f, 200f) * camera.right;
            Quaternion rotation = Quaternion.Euler(0, camera.eulerAngles.y, 0);

            GameObject airstrike = (GameObject)Instantiate(AircraftPrefab, new Vector3(
                spawnPoint.x, camera.position.y + 20f, spawnPoint.z), rotation);

            ((SharedTransform)airstrike.GetComponent<BehaviorTree>().GetVariable("Target")).Value = currentTarget;
        }
    }

    public static bool TargetDead(Transform trans)
    {
        // A null transform, or one without Health on itself or a parent, counts as dead.
        if (trans != null)
        {
            Health otherHealth = trans.GetComponent<Health>();
            if (otherHealth == null)
                otherHealth = trans.GetComponentInParent<Health>();
            if (otherHealth != null)
            {
                return !otherHealth.IsAlive();
            }
        }

        return true;
    }

    public static Transform FindClosedTarget(Transform player, float radius = 50f)
    {
        Transform nearRunningShip = null;

        // The radius defaults to 50; the method returns null when nothing living is in range.
        Collider[] colliders = Physics.OverlapSphere(player.position, radius);

        float closestDistance = float.MaxValue;

        for (int i = 0; i < colliders.Length; i++)
        {
            Health otherHealth = colliders[i].GetComponentInParent<Health>();

            if (otherHealth == null || otherHealth.IsAlive() == false || otherHealth is PlayerHealth)
                continue;

            // Chooses the collider nearest to the player.
            float distance = Vector3.Distance(player.position, colliders[i].transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                // Returns the transform of the Health, which may be a parent of the collider that
                // was measured.
                nearRunningShip = otherHealth.transform;
            }
        }

        return nearRunningShip;
    }
    #endregion
}
