/*
 * Checks GameData and FileController without any UI: a save written by SaveAllData survives
 * EngineHost.Reset and Load, a first Load with no save gives the defaults, TowardMonth rolls
 * December into the next year, and EndGirlData closes the daughter and starts another.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The save and the calendar that every job rests on (GameData, FileController).</summary>
public class GameDataTests : GameTest
{
	/// <summary>
	/// Builds the persistent objects afresh, so a call after Reset gives a new GameData that reads
	/// the same save.
	/// </summary>
	static GameData NewGameData()
	{
		Persistent.Build();
		return Data();
	}

	[Fact]
	public void SavedGameLoadsBackAfterRestart()
	{
		GameData data = NewGameData();
		data.New();
		data.activeGirl.name = "Hanako";
		data.money = 1234;
		data.month = 5;
		SaveData.MyItemData item = new SaveData.MyItemData();
		item.itemNo = 7;
		item.itemDetail = new ItemData.Param();
		item.itemDetail.item_name = "Ribbon";
		data.itemList.Add(item);
		data.unlockEndingData[2] = true;
		data.SaveAllData();

		EngineHost.Reset();
		GameData loaded = NewGameData();
		loaded.Load();

		Assert.Equal("Hanako", loaded.activeGirl.name);
		// After loading, activeGirl must be the same object as girlAryData[0], not a copy of it.
		Assert.Same(loaded.activeGirl, loaded.girlAryData[0]);
		Assert.Equal(1234, loaded.money);
		Assert.Equal(5, loaded.month);
		SaveData.MyItemData bagItem = (SaveData.MyItemData)Assert.Single(loaded.itemList);
		Assert.Equal(7, bagItem.itemNo);
		Assert.Equal("Ribbon", bagItem.itemDetail.item_name);
		Assert.True(loaded.unlockEndingData[2]);
		AssertNoErrors();
	}

	[Fact]
	public void FirstLaunchLoadsDefaults()
	{
		GameData data = NewGameData();
		data.Load();
		Assert.Equal(1300, data.year);
		Assert.Equal(1, data.month);
		Assert.Equal(100, data.money);
		Assert.Equal(100, data.reformAry.Length);
		AssertNoErrors();
	}

	[Fact]
	public void DecemberRollsOverToJanuaryOfNextYear()
	{
		GameData data = NewGameData();
		data.New();
		data.month = 11;
		data.TowardMonth();
		Assert.Equal(12, data.month);
		// Month 12 to 1 moves the year from 1300 to 1301.
		data.TowardMonth();
		Assert.Equal(1, data.month);
		Assert.Equal(1301, data.year);
	}

	[Fact]
	public void EndGirlDataClosesTheDaughterAndStartsANewOne()
	{
		GameData data = NewGameData();
		data.New();
		SaveData.GirlsData first = data.activeGirl;
		SaveData.MyItemData worn = new SaveData.MyItemData();
		worn.itemNo = 3;
		worn.equiped = true;
		data.itemList.Add(worn);
		first.equipItemNo = 3;
		data.year = 1310;
		data.month = 4;

		// Ending 5 is recorded, her equipment is cleared and a new daughter is born in 1310, month
		// 4, so the list grows from 1 to 2.
		data.EndGirlData(5);

		Assert.True(first.endFlg);
		Assert.Equal(5, first.ending);
		Assert.Equal(1310, first.endYear);
		Assert.Equal(0, first.equipItemNo);
		Assert.False(worn.equiped);
		Assert.NotSame(first, data.activeGirl);
		Assert.Equal(1310, data.activeGirl.birthYear);
		Assert.Equal(4, data.activeGirl.birthMonth);
		Assert.Equal(2, data.girlAryData.Count);
	}
}
