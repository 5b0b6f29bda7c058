/// <summary>
/// A place to shoot from: the yaw around the hoop in degrees and the distance z from the shooter's
/// origin. z must not be 0 (ShootBase.ResetPos divides by it).
/// </summary>
[System.Serializable]
public struct ShootPoint
{
	public float angle;
	public float z;
}
