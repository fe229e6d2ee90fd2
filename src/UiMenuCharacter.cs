/*
 * Attaches a weapon model to a menu character's hand bones, choosing the bones and any splitting
 * by weapon type. Bones are looked up by name under the character, and a missing bone falls back
 * to the character's own transform. Funnel and Handgun also attach a clone, while Fist and Spear
 * move mesh children whose names contain a marker onto a second bone. goWeapon keeps only the
 * object that was passed in.
 */
using UnityEngine;
using static Garveto.ExcelDefine;

namespace Garveto
{
    // メニュー用キャラ
    public class UiMenuCharacter : BaseObject
    {
        GameObject m_goWeapon;
        public GameObject goWeapon
        {
            get
            {
                return m_goWeapon;
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Reparenting uses worldPositionStays false, so each piece keeps its local position,
        /// rotation and scale relative to its new bone.
        /// </summary>
        public void SetWeapon(GameObject weaponObject, WeaponType weaponType = WeaponType.None)
        {
            m_goWeapon = weaponObject;

            switch (weaponType)
            {
                // Fist: the model goes on PG_WEAPON_RIGHT_01, then every mesh child whose name
                // contains right02 is moved to PG_WEAPON_RIGHT_02.
                case WeaponType.Fist:
                    {
                        Transform rightTransform = transform.FindInChildren("PG_WEAPON_RIGHT_01");
                        if (rightTransform == null)
                        {
                            rightTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(rightTransform, false);

                        rightTransform = transform.FindInChildren("PG_WEAPON_RIGHT_02");
                        if (rightTransform == null)
                        {
                            rightTransform = gameObject.transform;
                        }
                        {
                            Transform meshtrans = weaponObject.transform.FindInChildren("mesh");
                            if (meshtrans != null)
                            {
                                for (int i = 0; i < meshtrans.childCount; i++)
                                {
                                    Transform tr = meshtrans.GetChild(i);
                                    // A reparented child leaves meshtrans and shifts the later
                                    // children down one index, so the index is stepped back
                                    // after a move.
                                    if (tr.gameObject.name.IndexOf("right02") >= 0)
                                    {
                                        tr.SetParent(rightTransform, false);
                                        i--;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Funnel: the original goes on PG_WEAPON_RIGHT_01 and a clone goes on
                // PG_WEAPON_RIGHT_02; the clone is not stored in m_goWeapon.
                case WeaponType.Funnel:
                    {
                        Transform rightTransform = transform.FindInChildren("PG_WEAPON_RIGHT_01");
                        if (rightTransform == null)
                        {
                            rightTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(rightTransform, false);

                        GameObject clone = Instantiate(weaponObject);
                        rightTransform = transform.FindInChildren("PG_WEAPON_RIGHT_02");
                        if (rightTransform == null)
                        {
                            rightTransform = gameObject.transform;
                        }
                        clone.transform.SetParent(rightTransform, false);
                    }
                    break;

                // Bow: a single model on PG_WEAPON_LEFT_01.
                case WeaponType.Bow:
                    {
                        Transform leftTransform = transform.FindInChildren("PG_WEAPON_LEFT_01");
                        if (leftTransform == null)
                        {
                            leftTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(leftTransform, false);
                    }
                    break;

                // Handgun: the original goes on PG_WEAPON_LEFT_01 and a clone goes on
                // PG_WEAPON_RIGHT_02; only the original is stored in m_goWeapon.
                case WeaponType.Handgun:
                    {
                        Transform leftTransform = transform.FindInChildren("PG_WEAPON_LEFT_01");
                        if (leftTransform == null)
                        {
                            leftTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(leftTransform, false);

                        GameObject clone = Instantiate(weaponObject);
                        leftTransform = transform.FindInChildren("PG_WEAPON_RIGHT_02");
                        if (leftTransform == null)
                        {
                            leftTransform = gameObject.transform;
                        }
                        clone.transform.SetParent(leftTransform, false);
                    }
                    break;

                // Crossbow: the model goes on PG_WEAPON_RIGHT_02 and, when it has an animation
                // controller, is hidden while its close animation plays. The same action is passed
                // in both callback positions, so whichever one the controller calls makes it
                // visible again.
                case WeaponType.Crossbow:
                    {
                        Transform rightTransform = transform.FindInChildren("PG_WEAPON_RIGHT_02");
                        if (rightTransform == null)
                        {
                            rightTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(rightTransform, false);

                        var animationController = GetAnimationController(weaponObject);
                        if (animationController != null)
                        {
                            SetVisible(weaponObject, false);
                            System.Action action = () =>
                            {
                                SetVisible(weaponObject, true);
                            };
                            animationController.Play("close", false, 0, 1, 1, null, action, action);
                        }
                    }
                    break;

                // Spear mirrors Fist on the left: PG_WEAPON_LEFT_01 for the model and
                // PG_WEAPON_LEFT_02 for mesh children whose names contain left02.
                case WeaponType.Spear:
                    {
                        Transform leftTransform = transform.FindInChildren("PG_WEAPON_LEFT_01");
                        if (leftTransform == null)
                        {
                            leftTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(leftTransform, false);

                        leftTransform = transform.FindInChildren("PG_WEAPON_LEFT_02");
                        if (leftTransform == null)
                        {
                            leftTransform = gameObject.transform;
                        }
                        {
                            Transform meshtrans = weaponObject.transform.FindInChildren("mesh");
                            if (meshtrans != null)
                            {
                                // The i-- after each move works as in the Fist loop above.
                                for (int i = 0; i < meshtrans.childCount; i++)
                                {
                                    Transform tr = meshtrans.GetChild(i);
                                    if (tr.gameObject.name.IndexOf("left02") >= 0)
                                    {
                                        tr.SetParent(leftTransform, false);
                                        i--;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Any other type, including None, goes on PG_WEAPON_RIGHT_01 alone.
                default:
                    {
                        Transform rightTransform = transform.FindInChildren("PG_WEAPON_RIGHT_01");
                        if (rightTransform == null)
                        {
                            rightTransform = gameObject.transform;
                        }
                        weaponObject.transform.SetParent(rightTransform, false);
                    }
                    break;
            }
        }
    }
}
