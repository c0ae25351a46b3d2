/*
 * Passes the player's arrival to the Challenge level flow as a start, completion or end.
 */
using UnityEngine;
using ST = Settings;

public class ChallengeTrigger : Trigger
{
    [SerializeField]
    private Chal Type;

    //--------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // On the last level, a start trigger becomes an end and the PlayerTrigger on this object
        // is removed. With 5 levels, LevelId 4 meets 4 >= 4.
        if(Type == Chal.Start && Challenge.LevelId >= (Challenge.Levels.Length-1))
        {
            Type = Chal.End;
            Destroy(GetComponent<PlayerTrigger>());
        }
    }

    protected override void OnTrigger(Collider c)
    {
        if (IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();

        if (Type == Chal.Start)
        {
            Challenge.LevelStart();
        }

        else if (Type == Chal.Complete)
        {
            Challenge.LevelCompleted();
        }

        else if (Type == Chal.End)
        {
            Challenge.LevelEnd();
        }
    }
}
