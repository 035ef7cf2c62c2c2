/// <summary>
/// State of an objective, stored as an int under "curState"; 0, an unset state, is not finished.
/// </summary>
public enum ObjectivesState
{
	Finished = 1,
}
