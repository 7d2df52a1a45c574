/*
 * Base for rewards defined as resources: each reward carries an inspector-set type and sprite, and
 * each subclass defines Apply to grant its reward to the player.
 */
using System;
using thelab.mvc;
using UnityEngine;

public abstract class RewardResource : ResourceModel, IApplicableReward
{
    public enum RewardType
    {
        Skin,
        Coins,
        Crystals
    }

    [SerializeField]
    private RewardType _type;

    [SerializeField]
    private Sprite _sprite;

    public virtual RewardType Type { get { return _type; } }

    public virtual Sprite Sprite { get { return _sprite; } }

	public abstract void Apply();
}
