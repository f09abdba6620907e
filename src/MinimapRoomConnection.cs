/*
 * Draws a straight minimap line between the centres of the tunnel's two rooms, using two line
 * positions.
 */
using UnityEngine;

public class MinimapRoomConnection : MonoBehaviour
{
    public LineRenderer lr;

    Tunnel tunnel;

    public void init(Tunnel reftunnel)
    {
        tunnel = reftunnel;

        Vector3 minimapPos1 = Minimap.inst.worldPosToMinimap(tunnel.r1.transform.position);
        Vector3 minimapPos2 = Minimap.inst.worldPosToMinimap(tunnel.r2.transform.position);

        lr.SetPosition(0, minimapPos1);
        lr.SetPosition(1, minimapPos2);
    }
}
