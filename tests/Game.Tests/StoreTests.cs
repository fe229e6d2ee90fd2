using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 16: the store page and the achievements' rules, as StoreManager and AchievementManager
	// carry them to the store.
	public class StoreTests
	{
		// With the store's overlay off, the page opens in the system's browser: here one of the
		// test's own on the PATH, which writes down the address it is given.
		[Fact]
		public void TheStorePageOpensInTheSystemsBrowserWhenTheOverlayIsOff()
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Browser");
			string opened = Path.Combine(folder, "opened.txt");
			string browser = Path.Combine(folder, "xdg-open");
			Directory.CreateDirectory(folder);
			File.Delete(opened);
			File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > \"" + opened + ".tmp\" && mv \"" + opened + ".tmp\" \"" + opened + "\"\n");
			File.SetUnixFileMode(browser, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
			try
			{
				Assert.NotNull(GameBoot.root);
				SingletonMonoBehaviour<StoreManager>.instance.Open();
				Assert.True(SpinWait.SpinUntil(() => File.Exists(opened), 10000));
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
			Type store = typeof(StoreInterface).GetNestedType("SteamInterface", BindingFlags.NonPublic);
			Assert.Equal((string)store.GetField("STORE_URL", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), File.ReadAllText(opened).Trim());
		}

		// Scenario milestones unlock once when the progress passes them, counts at their threshold,
		// a flag set only when all its flags are raised.
		[Fact]
		public void AchievementsUnlockWhenTheirRuleIsMet()
		{
			SaveDataManager save = OutsideTests.BootWithMasterData();
			Directory.CreateDirectory(Application.persistentDataPath);
			File.Delete(Path.Combine(Application.persistentDataPath, "UserStats_" + Environment.UserName + ".txt"));
			AchievementManager achievements = SingletonMonoBehaviour<AchievementManager>.instance;
			Func<AchievementManager.AchievementID, bool> unlocked = id => Steam.UserStats.GetAchievement("SKI_ACHIEVEMENT_" + ((int)id + 2).ToString("00"));

			achievements.OpenScenarioProgress(130210, 210100);
			Assert.False(unlocked(AchievementManager.AchievementID.DayAndNight));
			Assert.True(unlocked(AchievementManager.AchievementID.Sea));
			Assert.False(unlocked(AchievementManager.AchievementID.RoyalCapital));

			achievements.OpenCount(AchievementManager.CountType.FishingCount, 29);
			Assert.False(unlocked(AchievementManager.AchievementID.FishingCount));
			achievements.OpenCount(AchievementManager.CountType.FishingCount, 30);
			Assert.True(unlocked(AchievementManager.AchievementID.FishingCount));

			for (int flag = 511; flag <= 517; flag++)
			{
				save.SetEventValue("FLAG_0" + flag, 1);
			}
			achievements.OpenFlag("FLAG_0517");
			Assert.False(unlocked(AchievementManager.AchievementID.SpritnitePillar));
			save.SetEventValue("FLAG_0518", 1);
			achievements.OpenFlag("FLAG_0518");
			Assert.True(unlocked(AchievementManager.AchievementID.SpritnitePillar));
		}

		// Each dish that a food achievement names, eaten from the camp's item list as the player
		// eats it, unlocks that achievement.
		[Fact]
		public void EatingTheDishesTheFoodAchievementsNameUnlocksThem()
		{
			UiCampMenuWindow camp = CampTests.OpenCamp();
			string[] dishes = { AchievementManager.ITEM_ID_FOOD_01, AchievementManager.ITEM_ID_FOOD_02, AchievementManager.ITEM_ID_FOOD_03 };
			foreach (string dish in dishes)
			{
				ItemManager.instance.AddItem(dish);
			}
			GameBoot.Click(camp, "m_uiCampMenuWindowTop/m_menus1/m_btn");
			Assert.True(GameBoot.StepUntil(() => camp.uiCampMenuWindowItem.showing && !camp.isPlayingChildAnimation));
			var food = new[] { AchievementManager.AchievementID.Food01, AchievementManager.AchievementID.Food02, AchievementManager.AchievementID.Food03 };
			for (int i = 0; i < dishes.Length; i++)
			{
				string achievement = "SKI_ACHIEVEMENT_" + ((int)food[i] + 2).ToString("00");
				Assert.False(Steam.UserStats.GetAchievement(achievement));
				string name = MasterDataManager.instance.GetUniqueTextName(dishes[i]);
				UnityEngine.UI.Text row = Array.Find(camp.uiCampMenuWindowItem.GetComponentsInChildren<UnityEngine.UI.Text>(), text => text.name == "m_txtName" && text.text == name);
				GameBoot.Click(row.transform.parent.parent, "0");
				Assert.True(Steam.UserStats.GetAchievement(achievement));
				Assert.Equal(dishes[i], GameManager.instance.GetFoodItemId());
			}
			// The last dish eaten was the list's last: the cursor goes back to the row before it, whose
			// item the description shows.
			UiCampMenuWindowItem items = camp.uiCampMenuWindowItem;
			Assert.Equal(UiCommon.GetItemDescriptionText(items.itemList[items.itemList.Count - 1].itemId), items.transform.Find("m_txtDescription").GetComponent<UnityEngine.UI.Text>().text);
			CampTests.CloseCamp();
		}
	}
}
