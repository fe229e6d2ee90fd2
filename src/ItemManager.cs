/*
 * Manages the player's item inventory as a singleton component that delegates storage to
 * SaveDataManager and adds list logic on top. Single adds and removals forward straight to the
 * save data, while batch adds walk present-data lists and report each entry through optional
 * callbacks. Weapons and guards are also handled as one combined equipment list, whose order is
 * persisted in each item's sortIndex. Swapping or sorting that list ends with UpdateSortIndex,
 * which renumbers the entries so the new order sticks.
 */
using System;
using System.Collections.Generic;

namespace Garveto
{
    //=============================================================
    // ItemManagerクラス
    //=============================================================
    [UnityEngine.DisallowMultipleComponent]
    public sealed class ItemManager : SingletonMonoBehaviour<ItemManager>
    {
        //-------------------------------------------------
        // Method :
        //-------------------------------------------------
        // 初期化
        public void Initialize()
        {
            // 何もしない
        }

        // アイテム追加
        public Item AddItem(string itemId, int addNumber = 1, bool limit = true)
        {
            // アイテム所持情報追加
            return SingletonMonoBehaviour<SaveDataManager>.instance.AddItem(itemId, addNumber,limit,true);
        }

        // アイテム複数追加
        public void AddItem(List<MstPresentData.Param> presentDataList,
            Action<MstPresentData.Param, Item> successCallback = null,
            Action<MstPresentData.Param> failureCallback = null, bool isBattleDrop = false)
        {
            if (presentDataList == null)
                return;

            // Each entry is handled on its own, so a rejected entry does not stop the rest of the
            // batch.
            for (int i = 0; i < presentDataList.Count; i++)
            {
                MstPresentData.Param param = presentDataList[i];
                ItemCategory category = ItemCommon.GetCategory(param.m_itemId);

                if (ItemCommon.IsUnique(category))
                {
                    // Unique-category items are added one unit at a time, so the capacity check
                    // and the callbacks run once per unit.
                    for (int loop = 0; loop < param.m_itemNum; loop++)
                    {
                        //スロット満杯のため取得不可
                        if (!ItemCommon.IsEnableObtain(param.m_itemId, 1))
                        {
                            failureCallback.Call(param);
                            // This skips only the current unit, so an entry of 3 can yield some
                            // successes and some failures.
                            continue;
                        }
                        Item item = AddItem(param.m_itemId, 1,true);
                        successCallback.Call(param, item);
                    }
                }
                else
                {
                    //スロット満杯のため取得不可
                    if (!ItemCommon.IsEnableObtain(param.m_itemId, 1))
                    {
                        failureCallback.Call(param);
                        // Here a rejected entry is skipped as a whole and no part of its quantity
                        // is added.
                        continue;
                    }
                    int fever = 0;
                    if (isBattleDrop)
                    {
                        if (category == ItemCategory.Money)
                        {
                            // The bonus is the boosted total minus the base amount, e.g. a base of
                            // 100 boosted to 120 gives 20, so 120 is added.
                            fever = SingletonMonoBehaviour<BattleManager>.instance.GetBonusApplyGetMoney(param.m_itemNum, false) - param.m_itemNum;
                        }
                        else if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.ARTIFACT_BATTLE_MIN))
                        {
                            // With the artifact flag set, a non-money battle drop gains one extra
                            // unit, e.g. 3 becomes 4.
                            fever = 1;
                        }
                    }
                    Item item = AddItem(param.m_itemId, param.m_itemNum + fever,true);
                    successCallback.Call(param, item);
                }
            }
        }

        // アイテム使用
        public void SubItem(string itemId, int subNumber = 1)
        {
            // アイテム所持情報使用
            SingletonMonoBehaviour<SaveDataManager>.instance.SubItem(itemId, subNumber);
        }


        // アイテム使用
        public void SubItem(Item subItem)
        {
            // アイテム所持情報使用
            SingletonMonoBehaviour<SaveDataManager>.instance.SubItem(subItem);
        }

        // アイテム使用
        public void SubItem(List<MstPresentData.Param> presentDataList)
        {
            if (presentDataList == null)
                return;

            for (int i = 0; i < presentDataList.Count; i++)
            {
                MstPresentData.Param param = presentDataList[i];
                SubItem(param.m_itemId, param.m_itemNum);
            }
        }


        // アイテムリスト取得
        public List<Item> GetItemList(ItemCategory category)
        {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetItemList(category);
        }

        // 装備アイテムリスト取得
        public List<Item> GetEquipmentItemList()
        {
            // Entries with an empty itemId are left out of both groups below.
            List<Item> weaponItems = GetItemList(ItemCategory.Weapon);
            List<Item> guardItems = GetItemList(ItemCategory.Guard);
            List<Item> items = new List<Item>();
            List<Item> otherItems = new List<Item>();

            //装備済みアイテムを取得
            items.AddRange(weaponItems.FindAll(x => !x.itemId.IsNullOrEmpty() && x.sortIndex >= 0));
            items.AddRange(guardItems.FindAll(x =>  !x.itemId.IsNullOrEmpty() && x.sortIndex >= 0));
            // Entries with a non-negative sortIndex come first, in ascending sortIndex order.
            items.Sort((a, b) =>
                a.sortIndex.CompareTo(b.sortIndex)
            );

            //未装備アイテムを取得
            otherItems.AddRange(weaponItems.FindAll(x => !x.itemId.IsNullOrEmpty() && x.sortIndex < 0));
            // Entries with a negative sortIndex follow, ordered by obtain order, so they always
            // come after the indexed ones.
            otherItems.AddRange(guardItems.FindAll(x => !x.itemId.IsNullOrEmpty() && x.sortIndex < 0));
            ItemCommon.Sort(otherItems, ItemSort.Obtain, false);

            items.AddRange(otherItems);
            return items;
        }

        // アイテム検索
        public Item GetItem(string itemId)
        {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetItem(itemId);
        }

        // アイテム検索
        public Item GetItem(ItemCategory category, int uniqueId)
        {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetItem(category, uniqueId);
        }


        // アイテムの空きIndexを取得
        public int GetFreeIndex(ItemCategory category)
        {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetItemFreeIndex(category);
        }

        // アイテム入換え
        public void SwapItem(Item itemA, Item itemB)
        {
            //装備品交換
            if (itemA == null || itemB == null || itemA == itemB)
                return;
            // If either item is equipment, the swap uses the combined weapon and guard list, so
            // items from the two categories can trade places.
            if (itemA.isEquipmentItem || itemB.isEquipmentItem)
            {
                SwapEquipmentItem(itemA, itemB);
                return;
            }
            else
            {
                // Outside the equipment list, items can only be swapped within the same category.
                if (itemA.category != itemB.category)
                    return;

                List<Item> list = GetItemList(itemA.category);
                SwapItem(itemA, itemB, list);
            }
        }

        private void SwapItem(Item itemA, Item itemB, List<Item> list)
        {
            if (!list.Contains(itemA) || !list.Contains(itemB))
                return;
            // Both positions are read before anything is removed, because removal shifts the later
            // indices.
            int indexA = list.IndexOf(itemA);
            int indexB = list.IndexOf(itemB);

            list.Remove(itemA);
            list.Remove(itemB);

            // Inserting at the lower index first makes the higher index line up again. For
            // example, A at 1 and B at 4 in six entries: after both removals, B goes in at 1 and
            // then A at 4, so they trade places.
            if (indexA < indexB)
            {
                list.Insert(indexA, itemB);
                list.Insert(indexB, itemA);
            }
            else
            {
                list.Insert(indexB, itemA);
                list.Insert(indexA, itemB);
            }
        }

        public void SwapEquipmentItem(Item itemA, Item itemB)
        {
            //非装備品同士交換
            if (!itemA.isEquipmentItem || !itemB.isEquipmentItem)
                return;

            // The combined list is rebuilt from the current sortIndex values, so the swap only
            // persists once it is renumbered below.
            List<Item> items = GetEquipmentItemList();
            SwapItem(itemA, itemB, items);

            UpdateSortIndex(items);
        }

        // アイテムリストを整理
        public void SortItemList(ItemCategory category, ItemSort sort)
        {
            ItemCommon.Sort(GetItemList(category), sort, true);
        }

        // 装備アイテムリストを整理
        public void SortEquipmentItemList(ItemSort sort)
        {
            List<Item> items = new List<Item>();
            switch (sort)
            {
                //Id順の場合、武器防具毎で並び、武器→防具の順
                case ItemSort.Id:
                case ItemSort.Name:
                    {
                        SortItemList(ItemCategory.Weapon, sort);
                        SortItemList(ItemCategory.Guard, sort);
                        items.AddRange(GetItemList(ItemCategory.Weapon));
                        items.AddRange(GetItemList(ItemCategory.Guard));
                    }
                    break;
                //取得順の場合、独立した順番で並ぶ
                case ItemSort.Obtain:
                    {
                        List<Item> weaponItems = GetItemList(ItemCategory.Weapon);
                        List<Item> guardItems = GetItemList(ItemCategory.Guard);

                        // Obtain first sorts each category by Id and then sorts the combined list
                        // by obtain order.
                        ItemCommon.Sort(weaponItems, ItemSort.Id, true);
                        ItemCommon.Sort(guardItems, ItemSort.Id, true);

                        items.AddRange(weaponItems);
                        items.AddRange(guardItems);
                        ItemCommon.Sort(items, sort, false);
                    }
                    break;
                // For any other sort value the list stays empty, so no sortIndex is changed.
                default:
                    break;
            }
            UpdateSortIndex(items);
        }

        public void UpdateSortIndex(List<Item> list)
        {
            // Numbers run from 0 and skip empty-itemId entries, which keep their old value, e.g.
            // X, empty, Y gives X=0 and Y=1.
            int sortIndex = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].itemId.IsNullOrEmpty())
                    continue;
                list[i].sortIndex = sortIndex;
                sortIndex++;
            }
        }
    }
}
