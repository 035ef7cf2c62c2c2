/// <summary>
/// The labeled buttons' name for a UITabButton, which already carries the label.
/// </summary>
public class UILabeledButton : UITabButton
{
}
