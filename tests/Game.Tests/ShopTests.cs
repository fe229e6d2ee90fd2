using Garveto;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
	// Job 9: the shop, opened as an event opens it (MainSceneStateShop) and driven through its
	// windows as the player clicks them; the scene's windows come as test data.
	public class ShopTests
	{
		// The tables loaded as LogoScene starts them and a new game's save data.
		internal static SaveDataManager NewGame()
		{
			Assert.NotNull(GameBoot.root);
			MasterDataManager master = SingletonMonoBehaviour<MasterDataManager>.instance;
			if (!MasterDataManager.isInitialized)
			{
				master.StartCoroutine(master.Initialize());
				Assert.True(GameBoot.StepUntil(() => MasterDataManager.isInitialized));
			}
			SingletonMonoBehaviour<SaveDataManager>.instance.Initialize();
			SingletonMonoBehaviour<SaveDataManager>.instance.SetLanguage(Language.English);
			return SingletonMonoBehaviour<SaveDataManager>.instance;
		}

		// Frames as MainScene's loop runs them: the state machine, then the player loop.
		internal static bool RunUntil(System.Func<bool> condition, int frames = 600)
		{
			for (int frame = 0; frame < frames && !condition(); frame++)
			{
				GameStateManager.instance.Run();
				PlayerLoop.Step();
			}
			return condition();
		}

		static UiShopWindow OpenShop(string shopId)
		{
			GameStateManager.instance.Add(new MainSceneStateShop(shopId, "Welcome!", "Keeper"));
			Assert.True(RunUntil(() => !UiManager.instance.isOpeningShop && UiManager.instance.uiShopWindow != null && UiManager.instance.uiShopWindow.showing));
			RunUntil(() => false, 70);
			return UiManager.instance.uiShopWindow;
		}

		// The engine's event system telling a button it was clicked.
		static void Click(UiShopWindow shop, string path)
		{
			Transform button = shop.transform.Find(path);
			Assert.NotNull(button);
			((IPointerClickHandler)button.GetComponent<UiSelectableController>()).OnPointerClick(null);
			RunUntil(() => false, 2);
		}

		// Leaves the open menu and the shop with the close buttons; the shop state then ends.
		static void Leave(UiShopWindow shop, string menu)
		{
			Click(shop, menu + "/m_btnClose");
			Click(shop, "m_uiShopWindowTop/m_btnClose");
			Assert.True(RunUntil(() => GameStateManager.instance.GetActiveState() != MainSceneState.STATE_SHOP));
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
			RunUntil(() => false, 1);
			Input.SetKey(key, false);
			RunUntil(() => false, 2);
		}

		const string Row0 = "m_uiShopWindowItemList/m_infiniteScrollView/View/0/";

		[Fact]
		public void BuyingPaysTheTotalAndAddsTheItems()
		{
			SaveDataManager save = NewGame();
			save.money = 100;
			int potions = ItemManager.instance.GetItem("ITM_CNS_0001")?.possessionNumber ?? 0;
			UiShopWindow shop = OpenShop("SHP_G_0001");

			Click(shop, "m_uiShopWindowTop/m_menus0_m_btn");
			Assert.True(RunUntil(() => !UiManager.instance.uiTalkWindow.showing));
			Click(shop, Row0 + "m_btnRight");
			Click(shop, Row0 + "m_btnRight");
			Assert.Equal(40, shop.GetTotalPriceBuy());
			Click(shop, "m_btnDecide");

			Assert.Equal(60, save.money);
			Assert.Equal(potions + 2, ItemManager.instance.GetItem("ITM_CNS_0001").possessionNumber);
			Leave(shop, "m_uiShopWindowBuy");
		}

		[Fact]
		public void SellingPaysTheSellPriceAndTakesTheItems()
		{
			SaveDataManager save = NewGame();
			save.money = 0;
			int potions = ItemManager.instance.AddItem("ITM_CNS_0001", 3).possessionNumber;
			UiShopWindow shop = OpenShop("SHP_G_0001");

			Click(shop, "m_uiShopWindowTop/m_menus1_m_btn");
			Assert.True(RunUntil(() => !UiManager.instance.uiTalkWindow.showing));
			Click(shop, Row0 + "m_btnRight");
			Click(shop, "m_btnDecide");

			Assert.Equal(10, save.money);
			Assert.Equal(potions - 1, ItemManager.instance.GetItem("ITM_CNS_0001").possessionNumber);
			Leave(shop, "m_uiShopWindowSell");
		}

		[Fact]
		public void TradingTakesTheMaterialsAndThePrice()
		{
			SaveDataManager save = NewGame();
			save.money = 50;
			ItemManager.instance.AddItem("ITM_STR_0001", 5);
			int potions = ItemManager.instance.GetItem("ITM_CNS_0001")?.possessionNumber ?? 0;
			UiShopWindow shop = OpenShop("SHP_F_0001");

			Click(shop, "m_uiShopWindowTop/m_menus0_m_btn");
			Assert.True(RunUntil(() => !UiManager.instance.uiTalkWindow.showing));
			Click(shop, Row0 + "m_btnRight");
			Click(shop, Row0 + "m_btnRight");
			Assert.Equal(2, shop.GetTotalNumTrade());
			Click(shop, "m_btnDecide");

			Assert.Equal(10, save.money);
			Assert.Equal(1, ItemManager.instance.GetItem("ITM_STR_0001").possessionNumber);
			Assert.Equal(potions + 2, ItemManager.instance.GetItem("ITM_CNS_0001").possessionNumber);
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

			Click(shop, "m_uiShopWindowTop/m_menus1_m_btn");
			Assert.True(RunUntil(() => !UiManager.instance.uiTalkWindow.showing));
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
