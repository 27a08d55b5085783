/*
 * Shakes the camera by queuing six random nudges to its position over half a second through
 * DelayedInvokeMarshal. Callers reach it through the static Instance set in Awake.
 */
using UnityEngine;
using Assets.Scripts.Utilities;

public class CameraSHaker : MonoBehaviour
{
	public static CameraSHaker Instance;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Nudges shrink from up to 0.5 units (at 0.01 and 0.1) down to about 0.17 (at 0.5). Each one
    /// adds to the current position, so the offsets accumulate.
    /// </summary>
    public void SheakBreakBounce()
    {
        DelayedInvokeMarshal.Instance.Enqueue(() => transform.position += Random.insideUnitSphere / 2, 0.01f);
        DelayedInvokeMarshal.Instance.Enqueue(() => transform.position += Random.insideUnitSphere / 2, 0.1f);
        DelayedInvokeMarshal.Instance.Enqueue(() => transform.position += Random.insideUnitSphere / 3, 0.2f);
        DelayedInvokeMarshal.Instance.Enqueue(() => transform.position += Random.insideUnitSphere / 4, 0.3f);
        DelayedInvokeMarshal.Instance.Enqueue(() => transform.position += Random.insideUnitSphere / 5, 0.4f);
        DelayedInvokeMarshal.Instance.Enqueue(() => transform.position += Random.insideUnitSphere / 6, 0.5f);
    }
}
