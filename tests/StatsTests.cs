using UnityEngine;
using Xunit;

// The game keeps its scores and callbacks in the static Stats, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StatsTests
{
    [Fact]
    public void AddBuffsClampsEachScoreAndSkipsZeroDeltas()
    {
        Stats.Environment = 95;
        Stats.Resources = 95;
        Stats.Welfare = 5;
        int resourcesChanges = 0;
        Stats.onChangeResources = () => resourcesChanges++;

        Stats.AddBuffs(new Buffs { environment = 10, welfare = -20 });

        Assert.Equal(100, Stats.Environment);
        Assert.Equal(95, Stats.Resources);
        Assert.Equal(0, Stats.Welfare);
        Assert.Equal(0, resourcesChanges);
    }
}
