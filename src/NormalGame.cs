/// <summary>
/// Game mode built on MainGameBase for a level ID; its StartGame clears the pause and over flags,
/// enables horizontal movement and starts every role's skill cooldown.
/// </summary>
public class NormalGame : MainGameBase
{
    public NormalGame(int _levelID)
        : base(_levelID)
    {

    }
    public override void Init()
    {
        base.Init();
        UnityEngine.Debug.Log("Noraml Game Init....");
    }

    public override void StartGame()
    {
        GamePause = false;
        GameOver = false;

        bCanHorizontalMove = true;

        GameRoles().ForEach(obj =>
        {
            obj.BeginsSkillCD();
        });
    }
}
