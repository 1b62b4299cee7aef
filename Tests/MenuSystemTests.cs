/*
 * Two xunit facts, each inside a fresh Play. The first walks MenuManager's back stack through
 * onBack. The second hands a JSON reply to AppDataRequest and reads it back through GetResponse as
 * a typed tree.
 */
using Valtelor;
using Xunit;

// The menu system and the request/response plumbing every job rests on.
public class MenuSystemTests
{
	[Fact]
	public void BackGoesToTheMenuBeforeWithTheStateItSaved()
	{
		using Play play = new Play();
		MenuManager menus = MenuManager.Instance;
		menus.ActivateMenu("AppSettingsMenu");
		BackStackObject state = new BackStackObject();
		state.add("search", "bob");
		// The state travels with this activation, and the first onBack below hands it back as
		// tempBackStackObject.
		menus.ActivateMenu<LogInMenu>(true, state);
		Assert.True(play.Menu<LogInMenu>().enabled);
		Assert.False(play.Menu<AppSettingsMenu>().enabled);

		menus.onBack();
		Assert.True(play.Menu<AppSettingsMenu>().enabled);
		Assert.False(play.Menu<LogInMenu>().enabled);
		Assert.Equal("bob", menus.tempBackStackObject.getString("search"));

		// Two more backs past AppSettingsMenu must land on SelectGameMenu.
		menus.onBack();
		menus.onBack();
		Assert.True(play.Menu<SelectGameMenu>().enabled);
		Assert.False(play.Menu<AppSettingsMenu>().enabled);
	}

	[Fact]
	public void AServerReplyParsesIntoNestedResponses()
	{
		using Play play = new Play();
		AppDataRequest request = new AppDataRequest();
		// ticketsAvailable arrives as the quoted string "12.5", yet the check below expects the
		// double 12.5, so the parse has to convert it.
		request.Response = "{\"valid\":true,\"message\":\"\",\"profile\":{\"valid\":true,\"profileInfo\":{\"accountId\":7,\"display\":\"Ann\"},"
			+ "\"appInfo\":{\"ticketsAvailable\":\"12.5\",\"purchaseItemListResponse\":{\"count\":1,\"items\":[{\"id\":3,\"name\":\"Bundi\",\"tickets\":40}]}}},"
			+ "\"missions\":{\"count\":1,\"items\":[{\"missionId\":4,\"title\":\"Week\",\"games\":{\"count\":1,\"items\":[{\"gameId\":2}]}}]}}";

		AppResponse app = request.GetResponse<AppResponse>();

		Assert.True(app.valid);
		Assert.Equal(7, app.profile.profileInfo.accountId);
		Assert.Equal(12.5, app.profile.appInfo.ticketsAvailable);
		PurchaseItemResponse item = Assert.Single(app.profile.appInfo.purchaseItemListResponse.items);
		// Ids and ticket counts compare as longs.
		Assert.Equal((3L, "Bundi", 40L), (item.id, item.name, item.tickets));
		MissionResponse mission = Assert.Single(app.missions.items);
		Assert.Equal(2, Assert.Single(mission.games.items).gameId);
	}
}
