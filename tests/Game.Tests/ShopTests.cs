using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 9: the shop, opened as an event opens it (MainSceneStateShop) and driven through its
	// windows as the player clicks them; the scene's windows come as test data.
	public class ShopTests
	{
		// A new game as the player starts it, in English; the shop opens over its first map.
		internal static SaveDataManager NewGame()
		{
			GameBoot.NewGame("1");
			SaveDataManager.instance.SetLanguage(Language.English);
			return SaveDataManager.instance;
		}

		static UiShopWindow OpenShop(string shopId)
		{
			GameStateManager.instance.Add(new MainSceneStateShop(shopId, "Welcome!", "Keeper"));
			Assert.True(GameBoot.StepUntil(() => !UiManager.instance.isOpeningShop && UiManager.instance.uiShopWindow != null && UiManager.instance.uiShopWindow.showing));
			PlayerLoop.Step(70);
			return UiManager.instance.uiShopWindow;
		}

		// A click, and a frame for the window that reads it.
		static void Click(UiShopWindow shop, string path)
		{
			GameBoot.Click(shop, path);
			PlayerLoop.Step();
		}

		// Chooses the top menu's entry; the shopkeeper's words close as its window opens.
		static void Choose(UiShopWindow shop, int menu)
		{
			Click(shop, "m_uiShopWindowTop/m_menus" + menu + "_m_btn");
			Assert.True(GameBoot.StepUntil(() => !UiManager.instance.uiTalkWindow.showing));
		}

		// Leaves the open menu and the shop with the close buttons; the shop state then ends.
		static void Leave(UiShopWindow shop, string menu)
		{
			Click(shop, menu + "/m_btnClose");
			Click(shop, "m_uiShopWindowTop/m_btnClose");
			Assert.True(GameBoot.StepUntil(() => GameStateManager.instance.GetActiveState() != MainSceneState.STATE_SHOP));
		}

		// Clicks the button of the list row that shows that name.
		static void ClickRow(UiShopWindow shop, string view, string name)
		{
			foreach (UnityEngine.UI.Text text in shop.transform.Find(view).GetComponentsInChildren<UnityEngine.UI.Text>())
			{
				if (text.name == "m_txtName" && text.text == name)
				{
					Click(shop, view + "/" + text.transform.parent.name + "/m_selectUis0");
					return;
				}
			}
			Assert.Fail("no row " + name);
		}

		static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			PlayerLoop.Step();
			Input.SetKey(key, false);
			PlayerLoop.Step(2);
		}

		// Raises the count of the list's first row with its right button.
		static void Pick(UiShopWindow shop, int count)
		{
			for (int i = 0; i < count; i++)
			{
				Click(shop, "m_uiShopWindowItemList/m_infiniteScrollView/View/0/m_btnRight");
			}
		}

		static int Count(string itemId)
		{
			return ItemManager.instance.GetItem(itemId)?.possessionNumber ?? 0;
		}

		[Fact]
		public void BuyingPaysTheTotalAndAddsTheItems()
		{
			SaveDataManager save = NewGame();
			save.money = 100;
			int potions = Count("ITM_CNS_0001");
			UiShopWindow shop = OpenShop("SHP_G_0001");

			Choose(shop, 0);
			Pick(shop, 2);
			Assert.Equal(40, shop.GetTotalPriceBuy());
			Click(shop, "m_btnDecide");

			Assert.Equal(60, save.money);
			Assert.Equal(potions + 2, Count("ITM_CNS_0001"));
			Leave(shop, "m_uiShopWindowBuy");
		}

		[Fact]
		public void SellingPaysTheSellPriceAndTakesTheItems()
		{
			SaveDataManager save = NewGame();
			save.money = 0;
			int potions = ItemManager.instance.AddItem("ITM_CNS_0001", 3).possessionNumber;
			UiShopWindow shop = OpenShop("SHP_G_0001");

			Choose(shop, 1);
			Pick(shop, 1);
			Click(shop, "m_btnDecide");

			Assert.Equal(10, save.money);
			Assert.Equal(potions - 1, Count("ITM_CNS_0001"));
			Leave(shop, "m_uiShopWindowSell");
		}

		[Fact]
		public void TradingTakesTheMaterialsAndThePrice()
		{
			SaveDataManager save = NewGame();
			save.money = 50;
			ItemManager.instance.AddItem("ITM_STR_0001", 5);
			int potions = Count("ITM_CNS_0001");
			UiShopWindow shop = OpenShop("SHP_F_0001");

			Choose(shop, 0);
			Pick(shop, 2);
			Assert.Equal(2, shop.GetTotalNumTrade());
			Click(shop, "m_btnDecide");

			Assert.Equal(10, save.money);
			Assert.Equal(1, Count("ITM_STR_0001"));
			Assert.Equal(potions + 2, Count("ITM_CNS_0001"));
			Leave(shop, "m_uiShopWindowTrade");
		}

		[Fact]
		public void StrengtheningRaisesTheWeaponWithAMaterialOnce()
		{
			SaveDataManager save = NewGame();
			save.SetEventValue(2020, 1);
			Item weapon = save.GetPlayerParameter("CP_0001").GetEquipmentItem(EquipmentIndex.Weapon);
			Item ore = ItemManager.instance.AddItem("ITM_STR_0002", 2);
			UiShopWindow shop = OpenShop("SHP_G_0001");

			Choose(shop, 1);
			ClickRow(shop, "m_uiShopWindowItemList/m_infiniteScrollView/View", "Iron Sword");
			ClickRow(shop, "m_uiShopWindowSpecialEffect/m_infiniteScrollView/View", "Hard Ore");
			Click(shop, "m_btnDecide");

			ItemWeaponParameter parameter = weapon.GetParameter<ItemWeaponParameter>();
			Assert.Equal(6, parameter.physicalAttack);
			Assert.Equal(1, ItemCommon.GetStrengtheningCount(weapon));
			Assert.Equal(1, ore.possessionNumber);
			Assert.False(ItemCommon.IsEnableStrengthening(weapon, ore));
			Press(KeyCode.Space);
			Leave(shop, "m_uiShopWindowStrengthening");
		}
	}
}
