/*
 * Attaches a weapon object to a title-screen character by reparenting it under named attachment
 * nodes, chosen by weapon type, that are found among the character's descendants. Each node lookup
 * falls back to the character's own transform when the node is missing, so the weapon always ends
 * up parented somewhere. Funnel and Handgun duplicate the weapon for a second node. Fist and Spear
 * instead split the weapon's own "mesh" children between two nodes. Crossbow also hides the weapon
 * until its "close" animation stops. Every SetParent passes worldPositionStays false, so each
 * piece keeps its local offset under its new parent.
 */
using System;
using UnityEngine;
using static Garveto.ExcelDefine;

namespace Garveto
{
    /// <summary>
    /// タイトル用のキャラクターオブジェクトクラス
    /// </summary>

    public class TitleCharacter : TitleObject
    {

        /// <summary>
        /// 武器設定
        /// </summary>
        public void SetWeapon(GameObject weaponObject, WeaponType weaponType = WeaponType.None)
        {
            // With the default WeaponType.None, or any type without its own case, the weapon goes
            // to PG_WEAPON_RIGHT_01 like a single right-hand weapon.
            switch (weaponType)
            {
                case WeaponType.Fist:
                    {
                        Transform parentTransform = null;
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_RIGHT_01");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        // The whole weapon is attached to the first right node first; only its
                        // pieces named "right02" are moved on to the second right node below.
                        weaponObject.transform.SetParent(parentTransform, false);
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_RIGHT_02");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }                        
                        // Searches inside the weapon, not the character, for its "mesh" node; if
                        // that node is absent, the weapon stays whole on the first node.
                        Transform weaponRight02Transform = TransformExtension.FindInChildren(weaponObject.transform, "mesh");
                        if(weaponRight02Transform != null)
                        {
                            // Each SetParent removes a child from this node, so childCount drops
                            // and the index steps back to check the child that moved into its slot.
                            for (int i = 0; i < weaponRight02Transform.childCount; ++i)
                            {
                                Transform childTransform = weaponRight02Transform.GetChild(i);
                                // This is a case-sensitive substring test, so any child whose name
                                // contains "right02" anywhere is moved, for example a child named
                                // "w_right02_a".
                                if (childTransform.gameObject.name.IndexOf("right02") >= 0)
                                {
                                    childTransform.SetParent(parentTransform, false);
                                    --i;
                                }
                            }
                        }
                        
                        break;
                    }
                case WeaponType.Funnel:
                    {
                        Transform parentTransform = null;
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_RIGHT_01");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(parentTransform, false);
                        // The copy is instantiated from the original after the original has been
                        // attached. It is then given its own parent below, so each hand ends up
                        // holding one instance.
                        GameObject copyObject = UnityEngine.Object.Instantiate(weaponObject);
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_RIGHT_02");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        copyObject.transform.SetParent(parentTransform, false);
                        break;
                    }
                case WeaponType.Bow:
                    {
                        Transform parentTransform = null;
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_LEFT_01");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        // Bow uses only the first left-hand node and has no second piece.
                        weaponObject.transform.SetParent(parentTransform, false);
                        break;
                    }
                case WeaponType.Handgun:
                    {
                        Transform parentTransform = null;
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_LEFT_01");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        
                        weaponObject.transform.SetParent(parentTransform, false);
                        // Handgun pairs a left-hand original with a copy on PG_WEAPON_RIGHT_02,
                        // whereas Funnel puts the original on the first right node.
                        GameObject copyObject = UnityEngine.Object.Instantiate(weaponObject);

                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_RIGHT_02");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        copyObject.transform.SetParent(parentTransform, false);
                        break;
                    }
                case WeaponType.Crossbow:
                    {
                        Transform parentTransform = null;
                        // Crossbow goes straight to the second right node rather than to
                        // PG_WEAPON_RIGHT_01.
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_RIGHT_02");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(parentTransform, false);
                        AnimationController animCtrl = BaseObject.GetAnimationController(weaponObject);

                        if (animCtrl != null)
                        {
                            // The weapon stays hidden while "close" plays, and onStop, passed as
                            // two of Play's callback arguments, makes it visible again. Without an
                            // AnimationController the weapon stays visible and no animation is
                            // played.
                            BaseObject.SetVisible(weaponObject, false);
                            Action onStop = () =>
                            {
                                BaseObject.SetVisible(weaponObject, true);
                            };
                            animCtrl.Play("close", false, 0.0f, 1.0f, 1.0f, null, onStop, onStop);
                        }
                        break;
                    }
                case WeaponType.Spear:
                    {
                        Transform parentTransform = null;
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_LEFT_01");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(parentTransform, false);

                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_LEFT_02");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        // Spear works like Fist but on the left side, moving the children of
                        // "mesh" named "left02"; the index steps back after each removal in the same way.
                        Transform weaponLeft02Transform = TransformExtension.FindInChildren(weaponObject.transform, "mesh");
                        if (weaponLeft02Transform != null)
                        {
                            for (int i = 0; i < weaponLeft02Transform.childCount; ++i)
                            {
                                Transform childTransform = weaponLeft02Transform.GetChild(i);
                                if (childTransform.gameObject.name.IndexOf("left02") >= 0)
                                {
                                    childTransform.SetParent(parentTransform, false);
                                    --i;
                                }
                            }
                        }
                        break;
                    }
                default:
                    {
                        Transform parentTransform = null;
                        parentTransform = TransformExtension.FindInChildren(transform, "PG_WEAPON_RIGHT_01");
                        if (parentTransform == null)
                        {
                            parentTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(parentTransform, false);
                        break;
                    }
            }
        }
    }
}
