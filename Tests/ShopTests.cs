/*
 * Both facts start Play on the PC menus, give Bob a ticket balance through Member and log in with
 * PackTests.LogIn. They then open the shop's Items tab and click the button that RowButton finds
 * after a character's label.
 */
using System.Collections.Generic;
using Xunit;
using ServerAccount = ValtelorServer.Account;

// On the PC menus: the shop's characters for their ticket price.
public class ShopTests
{
	[Fact]
	public void WithTooFewTicketsTheServerRefusesACharacter()
	{
		using Play play = new Play(true);
		ServerAccount bob = play.Member(10);
		PackTests.LogIn(play, true);

		string screen = play.Do("click shop", "wait 4", "click Items");
		Assert.Contains("Do you want to buy Bundi for 50 Tickets?", play.Do("click " + PackTests.RowButton(screen, "Bundi", true)));
		// Ten tickets against a fifty-ticket price makes the server refuse the purchase.
		Assert.Contains("Not Enough Tickets! Bundi costs 50 tickets; you have 10.", play.Do("click ok", "wait 1"));
		// GetValueOrDefault reads 0 when Bob holds no Bundi entry at all, and his balance stays at
		// 10.
		Assert.Equal((0L, 10.0), (bob.Items.GetValueOrDefault(play.Server.PurchaseItems.Find(i => i.Name == "Bundi").Id), bob.TicketsAvailable));
		Assert.Contains("\"$0.99\"", play.Do("click ok", "click Tickets", "wait 4"));
	}

	// The ticket update answers the profile with every purchase item: the store's ticket products stay.
	[Fact]
	public void AfterARedemptionTheTicketsTabStillListsItsProducts()
	{
		using Play play = new Play(true);
		ServerAccount bob = play.Member(50);
		PackTests.LogIn(play, true);

		string screen = play.Do("click shop", "wait 4", "click Items");
		play.Do("click " + PackTests.RowButton(screen, "Bundi", true), "click ok", "wait 1");
		// Fifty tickets minus the fifty-ticket price leaves 0.
		Assert.Equal((1, 0), (bob.Items[play.Server.PurchaseItems.Find(i => i.Name == "Bundi").Id], bob.TicketsAvailable));
		screen = play.Do("click Tickets", "wait 4");
		Assert.Contains("\"$0.99\"", screen);
		Assert.Contains("\"$3.99\"", screen);
	}
}
