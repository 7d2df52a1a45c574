/*
 * Power-up that sets the player's speed multiplier to its configured acceleration before the base
 * Execute, and sets it back to 1 before the base Intterupt.
 */
using UnityEngine;
using thelab.mvc;

public class MoveSpeedPowerUp : AbstractPowerUp<SpeedBasicParams>
{
    public override PowerUpId Id
    {
        get { return PowerUpId.Speed; }
    }

    public float Multiplier { get { return GetParameters().Acceleration; } }

    public override void Execute()
    {
        print(Multiplier);
        app.model.Game.Player.SetSpeedMultiplier(Multiplier);
        base.Execute();
    }

    public override void Intterupt()
    {
        app.model.Game.Player.SetSpeedMultiplier(1f);
        base.Intterupt();
    }
}
