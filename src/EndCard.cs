/*
 * Final card: a left swipe quits the application, while right or up swipes start a new game, with
 * no buffs applied.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable/EndCard")]
public class EndCard : Card
{
    public override void LeftSwipe()
    {
        Debug.Log("Quit");
        Application.Quit();
    }

    public override void RightSwipe()
    {
        GameObject.FindObjectOfType<GameManager>().NewGame();
    }

    public override void UpSwipe()
    {
        GameObject.FindObjectOfType<GameManager>().NewGame();
    }
}
