/// <summary>
/// The common UI's name for a UITabButton.
/// </summary>
public class UIButton : UITabButton
{
}
