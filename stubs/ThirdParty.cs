// Stand-in for third-party assets: DigitalRuby LightningBolt, Unity Standard Assets ColorCorrectionCurves, a touch Joystick (data holders, nothing drawn).
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public GameObject StartObject;
        public GameObject EndObject;
        public bool ManualMode;
    }
}

namespace UnitySampleAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1f;
    }
}

public class Joystick : MonoBehaviour
{
    public void UpdateStartPosition(Vector2 position) { }
}
