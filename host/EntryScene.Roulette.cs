// The roulette's inspector values (issue "Roulette after a win, and the gallery of won items"): which
// rewards the wheel draws, of each kind.
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        static partial void BuildRouletteParts(App app)
        {
            app.model.Game.Roulette.Set("ElementTypes", new[] {
                new RouletteModel.SequenceElementType { Type = RewardResource.RewardType.Coins, CountInSequence = 2 },
                new RouletteModel.SequenceElementType { Type = RewardResource.RewardType.Crystals, CountInSequence = 2 },
                new RouletteModel.SequenceElementType { Type = RewardResource.RewardType.Skin, CountInSequence = 1 } });
        }
    }
}
