// The rules that the jobs rest on, through the game's own classes.
using WyrmTale;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
	[Fact]
	public void dailyLoginReadsTheServersWeek()
	{
		JSON body = new JSON();
		body.serialized = "{\"playerID\":\"100001\",\"totalDaysLogin\":3,\"lastLoginDate\":\"2026-12-11 09:00:00\",\"day3\":{\"dailyLoginRefID\":\"3\",\"dailyLoginRewardType\":\"ZEL\",\"dailyRewardQty\":\"300\",\"status\":\"NEW\"}}";
		DailyLogin login = new DailyLogin(body);
		Assert.Equal(100001d, login.getPlayerID());
		Assert.Equal(3, login.getTotalDaysLogin());
		Assert.Equal(3, login.findStatusNew());
		Assert.Equal(300, login.getDayData(3).getRewardQty());
	}
}
