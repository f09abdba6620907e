/*
 * Connects two doors with a curved path and has a tube mesh built along it. A smooth guide spline
 * runs from a point just outside each door, through points pushed further out along the door
 * normals. The visible spline gets extra curves and control points sampled from the guide with
 * random horizontal noise. Its ends are then pinned back to the doors. init must run first: it
 * links both doors to this tunnel and places the end transforms before generate reads them.
 */
using UnityEngine;

public class Tunnel : MonoBehaviour
{
    /// <summary>
    /// The rooms are read by the minimap to draw this connection.
    /// </summary>
    public Room r1;
    public Room r2;
    public Transform pos1;
    public Vector3 normal1;
    public Transform pos2;
    public Vector3 normal2;



    /// <summary>
    /// Noise strength, door distance per added curve, and how far the guide's second and
    /// second-to-last points reach along the door normals.
    /// </summary>
    public float noiseModifierMult = 1.0f;
    public float distancePerCurve = 10.0f;
    public float normalMultiplier = 5.0f;

    public BezierSpline coreSpline;

    public BezierSpline spline;
    public LineRenderer line;

    private Vector3 door1Point;
    private Vector3 door2Point;
    private Vector3 door1NormalPoint;
    private Vector3 door2NormalPoint;


    public Door door1;
    public Door door2;

    private float length;

    public ProceduralCylinder tube;

    /// <summary>
    /// Curves are added to the spline only on the first generate, so a second call reuses the
    /// existing control points.
    /// </summary>
    bool firstGen = true;

    private void generate()
    {
        // Each endpoint sits 1 unit out from its door along the door normal.
        door1Point = pos1.position + normal1.normalized * 1;
        door2Point = pos2.position + normal2.normalized * 1;

        door1NormalPoint = door1Point + normal1 * normalMultiplier;
        door2NormalPoint = door2Point + normal2 * normalMultiplier;

        coreSpline.SetControlPoint(0, door1Point);
        coreSpline.SetControlPoint(1, door1NormalPoint);

        coreSpline.SetControlPoint(coreSpline.ControlPointCount - 1, door2Point);
        coreSpline.SetControlPoint(coreSpline.ControlPointCount - 2, door2NormalPoint);

        var magnitude = (pos2.position - pos1.position).magnitude;
        // One curve per distancePerCurve units, at least one. A distance of 25 gives c = 2.5, so
        // the loop adds 3 curves.
        var c = magnitude / distancePerCurve;
        if (c < 1) c = 1;

        for (int i = 0; i < c && firstGen; i++)
        {
            spline.AddCurve();
        }

        for (int i = 0; i < spline.ControlPointCount; i++)
        {
            float progress = Mathf.Clamp01((float)i / spline.ControlPointCount);
            Vector3 pos = coreSpline.GetPoint(progress);
            pos = ModifyWithNoise(pos);
            
            // Every index is either a multiple of 3 or next to one, so all control points get a
            // noisy sample from the guide at i / ControlPointCount.
            if (i % 3 == 0)
            {
                spline.SetControlPoint(i, pos);
                // Mirrored mode at each multiple of 3 makes the handles on either side symmetric
                // so the path bends smoothly there.
                spline.SetControlPointMode(i, BezierControlPointMode.Mirrored);
                
                if (i > 0)
                {
                    progress = Mathf.Clamp01((float)(i - 1) / spline.ControlPointCount);
                    pos = coreSpline.GetPoint(progress);
                    pos = ModifyWithNoise(pos);

                    spline.SetControlPoint(i - 1, pos);
                }
                if (i + 1 < spline.ControlPointCount)
                {
                    progress = Mathf.Clamp01((float)(i + 1) / spline.ControlPointCount);
                    pos = coreSpline.GetPoint(progress);
                    pos = ModifyWithNoise(pos);

                    spline.SetControlPoint(i + 1, pos);
                }
            }

        }

        // Pinning the ends after the noise pass makes the path leave and enter exactly at the
        // doors along their normals.
        spline.SetControlPoint(0, door1Point);
        spline.SetControlPoint(1, door1NormalPoint);

        spline.SetControlPoint(spline.ControlPointCount - 1, door2Point);
        spline.SetControlPoint(spline.ControlPointCount - 2, door2NormalPoint);


        // The ride's length (Control.moveInTunnel) is measured along the finished spline.
        length = 0;
        for (int i = 1; i <= 100; i++)
            length += (spline.GetPoint(i / 100f) - spline.GetPoint((i - 1) / 100f)).magnitude;

        // The tube is rebuilt from the finished spline.
        tube.Rebuild(GetComponent<Tunnel>());

        firstGen = false;
    }

    private Vector3 ModifyWithNoise(Vector3 pos)
    {
        
        var yPos = pos.y;
        
        // Perlin noise at the point's x and y scales a random offset inside the unit sphere; y is
        // then restored, so points only move horizontally.
        var noise = Mathf.PerlinNoise(pos.x, pos.y);

        pos += Mathf.Sign(Random.value) * Random.insideUnitSphere * noise * noiseModifierMult;

        pos.y = yPos;

        return pos;
    }

    public void init(Door doorOut, Door doorIn)
    {
        door1 = doorOut;
        door2 = doorIn;
        door1.setTunnel(GetComponent<Tunnel>());
        door2.setTunnel(GetComponent<Tunnel>());
        pos1.position = doorOut.transform.position;
        pos2.position = doorIn.transform.position;
        // The door normals are negated so the path leaves and enters along the opposite of each
        // door's Normal.
        normal1 = -doorOut.Normal;
        normal2 = -doorIn.Normal;

        generate();
    }

    /// <summary>
    /// Returns the door at the other end, or null when the given door belongs to neither end.
    /// </summary>
    public Door getOtherDoor(Door notThisDoor)
    {
        if (door1 == notThisDoor)
        {
            return door2;
        }
        else if (door2 == notThisDoor)
        {
            return door1;
        }
        return null;
    }

    public float Length
    {
        get
        {
            return length;
        }
    }
}
