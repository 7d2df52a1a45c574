/*
 * Builds the list of roulette cells from the configured element types. Each type adds either every
 * reward of that type or a random pick of up to CountInSequence accessible rewards. The list is
 * then padded with empty cells up to the sum of all CountInSequence values plus the configured
 * empty count, and CreateMixedSequence returns that list shuffled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;

public class RouletteModel : Model<App>
{
    [Serializable]
    public struct SequenceElementType
    {
        public RewardResource.RewardType Type;
        public bool IsAllIncluded;
        public int CountInSequence;
    }
     

    [SerializeField]
    private SequenceElementType[] ElementTypes;

    private int _emptyCellsCount
    {
        get { return app.model.Data.Configuration.Roulette.EmptyElementsCount; }
    }

    public List<RouletteCellData> CreateSequence()
    {
        var sequence = new List<RouletteCellData>();
        var inaccessible = app.model.Game.Rewards.GetInaccessibleSkins();

        foreach (var element in ElementTypes)
        {
            if (element.IsAllIncluded)
            {
                foreach (var res in app.model.Game.Rewards.GetResourcesByType(element.Type))
                {
                    sequence.Add(new RouletteCellData(res));
                }
            }
            else
            {   
                // Capped by the accessible pool so that GetRandomByType cannot throw: a
                // CountInSequence of 4 with 3 accessible rewards adds 3.
                var countToAdd = element.CountInSequence > app.model.Game.Rewards.ExcludingCountByType(element.Type, inaccessible) ? app.model.Game.Rewards.ExcludingCountByType(element.Type, inaccessible) : element.CountInSequence;

                var randoms = app.model.Game.Rewards.GetRandomByType(element.Type, countToAdd, inaccessible).ToList();

                for (int i = 0; i < countToAdd; i++)
                {
                    sequence.Add(new RouletteCellData(randoms[i]));
                }

                //adding randomly while not reach required count
            }
        }

        var filteredCount = sequence.Count;

        // Padding aims at a fixed total: with counts of 4 and 2 plus 3 empty cells the total is 9,
        // so if only 5 rewards were added, 4 empty cells follow, and a list already at the total
        // gets none.
        for (int i = 0; i < AllElements - filteredCount; i++)
        {
            sequence.Add(new RouletteCellData());
        }

        return sequence;
    }

    private int ElementsCountSum
    {
        get
        {
            return ElementTypes.Sum(e => e.CountInSequence);
        }
    }

    private int AllElements
    {
        get
        {
            return ElementsCountSum + _emptyCellsCount;
        }
    }

    public List<RouletteCellData> CreateMixedSequence()
    {      
        var list = CreateSequence();
        list.Shuffle();
        return list;
    }

}
