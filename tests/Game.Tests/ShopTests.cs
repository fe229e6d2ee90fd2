using System.Collections.Generic;
using System.Linq;
using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Job 9: the shop, opened by talking to a shopkeeper of the first map, whose script opens it,
	// and driven through its windows as the player clicks them; the scene's windows come as test data.
	public class ShopTests
	{
		// A new game as the player starts it, in English; the shop opens over its first map.
		internal static SaveDataManager NewGame()
		{
			GameBoot.NewGame("1");
			SaveDataManager.instance.SetLanguage(Language.English);
			return SaveDataManager.instance;
		}

		// Talks to the first map's shopkeeper by the action key, once the field runs: NPP_0105_04
		// keeps the general store, NPP_0105_05 the diner that trades.
		static UiShopWindow OpenShop(string shopkeeper)
		{
			Assert.True(GameBoot.StepUntil(() => !UiManager.instance.uiFadeMaskFront.fading && GameStateManager.instance.GetActiveState() == MainSceneState.STATE_FIELD));
			FieldEventTests.TalkTo(shopkeeper);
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
					Click(shop, view + "/" + text.transform.parent.name + "/" + text.GetComponentInParent<UiInfiniteScrollItemBase>().m_selectUis[0].name);
					return;
				}
			}
			Assert.Fail("no row " + name);
		}

		// Clicks a slot of the special effect panel, wherever the shop has laid it out.
		static void ChooseSlot(UiShopWindow shop, int slot)
		{
			GameBoot.Click(shop.GetComponentInChildren<UiShopSpecialEffectInformation>(), "m_btnSlots" + slot);
			PlayerLoop.Step();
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
			UiShopWindow shop = OpenShop("NPP_0105_04");

			Choose(shop, 0);
			// The buy list's first row shows what the shop sells and its price.
			UnityEngine.UI.Text[] row = shop.transform.Find("m_uiShopWindowItemList/m_infiniteScrollView/View/0").GetComponentsInChildren<UnityEngine.UI.Text>();
			Assert.Equal("Potion", System.Array.Find(row, text => text.name == "m_txtName").text);
			Assert.Equal("20", System.Array.Find(row, text => text.name == "m_txtPrice").text);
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
			UiShopWindow shop = OpenShop("NPP_0105_04");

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
			UiShopWindow shop = OpenShop("NPP_0105_05");

			Choose(shop, 0);
			Pick(shop, 2);
			Assert.Equal(2, shop.GetTotalNumTrade());
			Click(shop, "m_btnDecide");

			Assert.Equal(10, save.money);
			Assert.Equal(1, Count("ITM_STR_0001"));
			Assert.Equal(potions + 2, Count("ITM_CNS_0001"));
			Leave(shop, "m_uiShopWindowTrade");
		}

		// The strengthening list shows every weapon held, the members' own and three more swords,
		// each on its own row, but what those out of the party wear; the weapon of the third row
		// chosen takes one material.
		[Fact]
		public void StrengtheningRaisesTheWeaponWithAMaterialOnce()
		{
			SaveDataManager save = NewGame();
			save.SetEventValue(2020, 1);
			for (int i = 0; i < 3; i++)
			{
				ItemManager.instance.AddItem("ITM_WPN_0001");
			}
			List<Item> weapons = ItemManager.instance.GetItemList(ItemCategory.Weapon).FindAll(weapon => weapon.possessionNumber > 0
				&& (string.IsNullOrEmpty(weapon.characterId) || save.GetPlayerParameter(weapon.characterId).isPartyIn));
			Item ore = ItemManager.instance.AddItem("ITM_STR_0002", 2);
			UiShopWindow shop = OpenShop("NPP_0105_04");

			Choose(shop, 1);
			string view = "m_uiShopWindowItemList/m_infiniteScrollView/View";
			UiShopItemListItem[] rows = shop.transform.Find(view).GetComponentsInChildren<UiShopItemListItem>().OrderBy(row => row.index).ToArray();
			Assert.Equal(Enumerable.Range(0, 5), rows.Select(row => row.index));
			Assert.Equal(weapons.Select(weapon => UiCommon.GetItemNameText(weapon.itemId)), rows.Select(row => row.transform.Find("m_txtName").GetComponent<UnityEngine.UI.Text>().text));
			Click(shop, view + "/" + rows[2].name + "/" + rows[2].m_selectUis[0].name);
			ClickRow(shop, "m_uiShopWindowSpecialEffect/m_infiniteScrollView/View", "Hard Ore");
			Click(shop, "m_btnDecide");

			ItemWeaponParameter parameter = weapons[2].GetParameter<ItemWeaponParameter>();
			Assert.Equal(6, parameter.physicalAttack);
			Assert.Equal(new[] { 0, 0, 1, 0, 0 }, weapons.Select(ItemCommon.GetStrengtheningCount));
			Assert.Equal(1, ore.possessionNumber);
			Assert.False(ItemCommon.IsEnableStrengthening(weapons[2], ore));
			Press(KeyCode.Space);
			Leave(shop, "m_uiShopWindowStrengthening");
		}
	
		[Fact]
		public void InheritingMovesASpecialEffectToAnotherWeapon()
		{
			SaveDataManager save = NewGame();
			save.SetEventValue(2020, 1);
			save.SetEventValue(1950, 1);
			Item sword = save.GetPlayerParameter("CP_0001").GetEquipmentItem(EquipmentIndex.Weapon);
			Item staff = save.GetPlayerParameter("CP_0002").GetEquipmentItem(EquipmentIndex.Weapon);
			sword.GetParameter<ItemWeaponParameter>().SetSpecialEffectId(1, "SPE_0001");
			PlayerParameter mage = save.GetPlayerParameter("CP_0002");
			int attack = mage.physicalAttack;
			UiShopWindow shop = OpenShop("NPP_0105_04");

			Choose(shop, 2);
			ClickRow(shop, "m_uiShopWindowItemList/m_infiniteScrollView/View", "Iron Sword");
			// The sword's empty slot is refused, and Cross steps back from its slots to the list.
			ChooseSlot(shop, 0);
			Press(KeyCode.K);
			Assert.True(shop.transform.Find("m_uiShopWindowItemList/m_goCursors0").gameObject.activeSelf);
			ClickRow(shop, "m_uiShopWindowItemList/m_infiniteScrollView/View", "Iron Sword");
			ChooseSlot(shop, 1);
			ClickRow(shop, "m_uiShopWindowItemList/m_infiniteScrollView/View", "Oak Staff");
			ChooseSlot(shop, 0);
			Click(shop, "m_btnDecide");

			Assert.Equal("SPE_0001", ItemCommon.GetSpecialEffectId(staff, 0));
			// The effect's passive raises the attack of the staff's wearer by its 5.
			Assert.Equal(attack + 5, mage.physicalAttack);
			Assert.True(ItemCommon.IsEnableInheritDst(sword));
			Press(KeyCode.Space);
			Leave(shop, "m_uiShopWindowInherit");
		}
	
		// With special effects unlocked, the weapon chosen for strengthening shows its effect slots:
		// the effect's name, and the empty slots as empty.
		[Fact]
		public void StrengtheningShowsTheWeaponsSpecialEffects()
		{
			SaveDataManager save = NewGame();
			save.SetEventValue(2020, 1);
			save.SetEventValue(1950, 1);
			save.GetPlayerParameter("CP_0001").GetEquipmentItem(EquipmentIndex.Weapon).GetParameter<ItemWeaponParameter>().SetSpecialEffectId(1, "SPE_0002");
			UiShopWindow shop = OpenShop("NPP_0105_04");

			Choose(shop, 1);
			ClickRow(shop, "m_uiShopWindowItemList/m_infiniteScrollView/View", "Iron Sword");

			Transform window = shop.transform.Find("m_uiShopWindowSpecialEffect");
			Assert.True(window.Find("m_goDstItemInfoSpecialEffect").gameObject.activeSelf);
			Assert.Equal(new[] { "Empty", "Guard Lore", "Empty" }, System.Array.ConvertAll(new[] { 0, 1, 2 },
				i => window.Find("m_txtEffectNamesSpecialEffect" + i).GetComponent<UnityEngine.UI.Text>().text));
			Click(shop, "m_uiShopWindowSpecialEffect/m_btnClose");
			Leave(shop, "m_uiShopWindowStrengthening");
		}
	
		static UiShopWindowItemList.ShopItemInfo Offer(string itemId, bool isLimited = false)
		{
			var info = new UiShopWindowItemList.ShopItemInfo { m_item = new Item(), m_shopData = new MstShopData.Param { m_isLimited = isLimited, m_priceRate = 100 } };
			info.m_item.Initialize(itemId);
			return info;
		}

		// A count goes up to the room left in the bag (one for limited stock) and a single press past
		// it wraps to 0, a held one stops; the shop's rate sets the price; money stays in its bounds;
		// an equipped item is not for sale.
		[Fact]
		public void CountsPricesAndMoneyStayInTheirLimits()
		{
			SaveDataManager save = OutsideTests.BootWithMasterData();
			int room = 99 - ItemManager.instance.AddItem("ITM_CNS_0001", 95).possessionNumber;
			UiShopWindowItemList.ShopItemInfo potion = Offer("ITM_CNS_0001");
			for (int i = 0; i < room; i++)
			{
				potion.AddNumBuy();
			}
			Assert.Equal(room, potion.GetNum());
			potion.AddNumBuy(true);
			Assert.Equal(room, potion.GetNum());
			potion.AddNumBuy();
			Assert.Equal(0, potion.GetNum());
			potion.SubNumBuy();
			Assert.Equal(room, potion.GetNum());
			UiShopWindowItemList.ShopItemInfo limited = Offer("ITM_WPN_0001", true);
			limited.AddNumBuy();
			limited.AddNumBuy();
			Assert.Equal(0, limited.GetNum());

			potion.m_shopData.m_priceRate = 80;
			Assert.Equal(16, potion.GetPriceBuy(1));
			save.money = 15;
			Assert.False(potion.IsEnableBuy());
			save.money = 100000000;
			Assert.Equal(99999999, save.money);
			save.money -= 100000000;
			Assert.Equal(0, save.money);
			Assert.False(ItemCommon.IsEnableSell(save.GetPlayerParameter("CP_0001").GetEquipmentItem(EquipmentIndex.Weapon)));
			Assert.True(ItemCommon.IsEnableSell(ItemManager.instance.AddItem("ITM_WPN_0001")));
		}

		// Each strengthening takes a tenth of the way from the minimum to the maximum, the tenth
		// reaches the maximum, and a material kind strengthens an item once; its cost is one of it.
		[Fact]
		public void StrengtheningStepsToTheMaximumOnceAMaterialKind()
		{
			OutsideTests.BootWithMasterData();
			Item sword = ItemManager.instance.AddItem("ITM_WPN_0001");
			Item ore = ItemManager.instance.AddItem("ITM_STR_0002", 2);
			ItemWeaponParameter parameter = sword.GetParameter<ItemWeaponParameter>();

			Assert.False(ItemCommon.IsEnableStrengthening(sword, ItemManager.instance.AddItem("ITM_STR_0001")));
			ItemCommon.Strengthening(sword, ore);
			Assert.Equal(new[] { 6, 0, 1 }, new[] { parameter.physicalAttack, parameter.magicalAttack, ore.possessionNumber });
			ItemCommon.Strengthening(sword, ore);
			Assert.Equal(new[] { 6, 1 }, new[] { parameter.physicalAttack, ore.possessionNumber });

			parameter.strengtheningCount = 0x3FE;
			ItemCommon.Strengthening(sword, ore);
			Assert.Equal(new[] { 20, 5, 10 }, new[] { parameter.physicalAttack, parameter.magicalAttack, ItemCommon.GetStrengtheningCount(sword) });
			Assert.True(ItemCommon.IsStrengthenedMax(sword));
		}

		// An item holds one effect of a category: another of it fits only the slot it is in; an item
		// with an effect passes effects on and takes none.
		[Fact]
		public void ASpecialEffectCategoryTakesOneSlotOfAnItem()
		{
			OutsideTests.BootWithMasterData();
			Item sword = ItemManager.instance.AddItem("ITM_WPN_0001");
			Assert.True(ItemCommon.IsEnableInheritDst(sword));
			sword.GetParameter<ItemWeaponParameter>().SetSpecialEffectId(0, "SPE_0001");
			MstSpecialEffectData.Param attack = MasterDataManager.instance.GetSpecialEffectData("SPE_0001");
			MstSpecialEffectData.Param guard = MasterDataManager.instance.GetSpecialEffectData("SPE_0002");

			Assert.True(ItemCommon.IsEnableSetSpecialEffect(sword, attack, 0));
			Assert.False(ItemCommon.IsEnableSetSpecialEffect(sword, attack, 1));
			Assert.True(ItemCommon.IsEnableSetSpecialEffect(sword, guard, 1));
			Assert.False(ItemCommon.IsEnableSetSpecialEffect(sword, guard, ItemCommon.SPECIAL_EFFECT_MAX));
			Assert.False(ItemCommon.IsEnableInheritDst(sword));
			Assert.True(ItemCommon.IsEnableInheritSrc(sword));
		}
	}
}
