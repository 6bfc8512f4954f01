/*
 * The tests read a scene's Saves after a short wait: the starting cards are split by id prefix
 * into stories, events and dilemmas, and each story carries a used mark. The first test writes
 * extra story files into the build output's Resources/StartingCards, loads them again with
 * FirstLoad, and then deletes them.
 */
using System;
using System.IO;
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

        // With groups 2 to 10 as well, group 10 comes last, after group 9.
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "StartingCards");
        // Range(2, 9) gives groups 2 to 10, which become files S-2-0.json to S-10-0.json, each
        // holding only its id.
        string[] added = Enumerable.Range(2, 9).Select(group => Path.Combine(folder, "S-" + group + "-0.json")).ToArray();
        try
        {
            foreach (string file in added)
                File.WriteAllText(file, "{ \"id\": \"" + Path.GetFileNameWithoutExtension(file) + "\" }");
            scene.Saves.FirstLoad();
            // Stories must come in numeric order 0 to 10, whereas a plain string sort would put
            // "10" right after "1".
            Assert.Equal(Enumerable.Range(0, 11).Select(group => group.ToString()),
                scene.Saves.stories.Select(story => story.storyCards[0].ID.Split('-')[1]));
        }
        finally
        {
            // Deleting in finally leaves the folder as it was even when the assert fails.
            foreach (string file in added)
                File.Delete(file);
        }
    }

    [Fact]
    public void EachNewGameTakesAnUnusedStorylineUntilAllHaveBeenUsed()
    {
        Scene scene = new Scene(false, false);
        scene.Wait(0.1f);
        // The first game has already used one story.
        Assert.Equal(1, scene.Saves.stories.Count(story => story.used));

        scene.GameManager.NewGame();
        Assert.Equal(2, scene.Saves.stories.Count(story => story.used));

        scene.GameManager.NewGame();
        // Once both stories have been used, the marks start over and the new game takes one again.
        Assert.Equal(1, scene.Saves.stories.Count(story => story.used));
    }
}
