/*
 * Makes its object a level exit. Awake spawns the exit line effect and hands a new portal effect
 * to the child GoToNodeCollider, and a collider tagged Player entering the trigger posts message
 * 1501.
 */
using Prime31.MessageKit;
using Jalvifen;
using Jalvifen.FX;
using UnityEngine;
using Jalvifen.Framework;
using static Jalvifen.Framework.Engine;

public class ExitLevel : WELVEREX_Behaviour
{
    void Awake()
    {
        Instantiate(Settings.DynamicCubeSettings.exitLineFx, transform);
        GetComponentInChildren<GoToNodeCollider>().SetPortalFx( PortalFx.Instantiate(transform));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            MessageKit.post(MessageType.CompleteLevel);
        }
    }

    public Vector3 GetExitPoint()
    {
        return (this.transform.position + (this.transform.right) * 0.5f);
    }
}
