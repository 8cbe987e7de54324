/// <summary>
/// The Facebook login of FBholder, for screens that log in again by themselves. SwitchSceneName
/// tells what follows the login ("FbShare" shares the score).
/// </summary>
public class AutologinScript : FBholder
{
    public string SwitchSceneName;
}
