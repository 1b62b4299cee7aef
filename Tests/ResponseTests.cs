/*
 * A RankingResponse is saved to a unique temporary XML file, read back with the static Load, and
 * checked field by field down to an item's nested owner.
 */
using System.IO;
using Valtelor;
using Xunit;

// The response base: responses keep themselves in XML files and read themselves back.
public class ResponseTests
{
	[Fact]
	public void ASavedResponseLoadsBackWithItsNestedItems()
	{
		string path = Path.Combine(Path.GetTempPath(), "ranking-" + System.Guid.NewGuid().ToString("N") + ".xml");
		RankItem first = new RankItem { rank = "1", scoreValue = 300 };
		first.owner.display = "Ann";
		RankingResponse saved = new RankingResponse { valid = true, message = "ok" };
		saved.rankings = new[] { new LeaderboardListResponse { count = 1, items = new[] { first } } };

		saved.Save(path);
		RankingResponse loaded = RankingResponse.Load(path);
		// Deleted before the asserts, so a failing check still leaves no file behind.
		File.Delete(path);

		Assert.True(loaded.valid);
		Assert.Equal("ok", loaded.message);
		RankItem item = Assert.Single(Assert.Single(loaded.rankings).items);
		Assert.Equal(("1", 300L, "Ann"), (item.rank, item.scoreValue, item.owner.display));
	}
}
