using System.Linq;
using Xunit;

public class SavesTests
{
    [Fact]
    public void SaveBuilderSortsTheStartingCardsIntoStorylinesEventsAndDilemmas()
    {
        Scene scene = new Scene(false, false);
        scene.Wait(0.1f);

        Assert.Equal(new[] { "S-0-0 S-0-1 S-0-2", "S-1-0 S-1-1 S-1-2" },
            scene.Saves.stories.Select(story => string.Join(" ", story.storyCards.Select(card => card.ID))));
        Assert.Equal(new[] { "E-0", "E-1", "E-2", "E-3" }, scene.Saves.events.Select(card => card.ID));
        Assert.Equal(new[] { "D-0", "D-1", "D-2" }, scene.Saves.dilemmas.Select(card => card.ID));
    }

    [Fact]
    public void EachNewGameTakesAnUnusedStorylineUntilAllHaveBeenUsed()
    {
        Scene scene = new Scene(false, false);
        scene.Wait(0.1f);
        Assert.Equal(1, scene.Saves.stories.Count(story => story.used));

        scene.GameManager.NewGame();
        Assert.Equal(2, scene.Saves.stories.Count(story => story.used));

        scene.GameManager.NewGame();
        Assert.Equal(1, scene.Saves.stories.Count(story => story.used));
    }
}
