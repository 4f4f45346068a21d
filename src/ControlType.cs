/// <summary>
/// On-screen control layouts; the saved choice is UserData.ControlType.
/// </summary>
public enum ControlType
{
    touchButtons
}
