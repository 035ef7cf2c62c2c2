/// <summary>
/// The chase camera's states; BikeFollower picks its distance, height and damp by them.
/// </summary>
public enum FollowerState
{
	Normal,
	UsingNitro,
	JumpingStunt,
	JumpingStuntToNormal,
}
