using UnityEngine;

/// <summary>
/// Represents the displayed texture on a gate in the game
/// </summary>
public class GateIndicator : MonoBehaviour
{
	private const float RED_INDICATOR_OFFSET_X = 0f;
	private const float GREEN_INDICATOR_OFFSET_X = 1f;

	public Material gateIndicatorMaterial;

	public void OpenDoor()
	{
		SetIndicatorDoorOpened(true);
	}

	public void CloseDoor()
	{
		SetIndicatorDoorOpened(false);
	}

	private void SetIndicatorDoorOpened(bool isOpened)
    {
		float offsetX = RED_INDICATOR_OFFSET_X;

		if (isOpened)
			offsetX = GREEN_INDICATOR_OFFSET_X;

		gateIndicatorMaterial.mainTextureOffset = new Vector2(offsetX, 0f);
	}
}
