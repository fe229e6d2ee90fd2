/*
 * Turns battle-sequence commands and collision master data into world positions, facing angles and
 * hit-target decisions, and feeds a simple damage path into the general collision damage routine.
 * Every function is static and stateless, and reads shared scene state only through
 * MainCameraManager (camera transform, screen-centre world point) and BattleManager (battle
 * centre, simulator, available setsuna list). The collision helpers follow one pattern: choose an
 * anchor from a BattleCollisionParent code (user, target, centre or random), pick a matching
 * rotation, then apply offsets. In simulation mode, a target that the simulator's own character is
 * aimed at is swapped for the user. A curve endpoint from GetCollisionCurveMoveToPosition can be
 * passed as toPos to GetCollisionCurveMoveCenterPosition to build the bend point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    public static partial class BattleCommon
    {
        /// <summary>
        /// Returns where a character should move for one sequence move command. Target and user
        /// cases measure from the other character's centre. Member and centre cases measure from
        /// the first linked member or from the battle centre. For cases that take a range, a
        /// positive distance1 or distance2 is a gap added to the anchor's collision range.
        /// Otherwise the mover's and anchor's ranges are summed so the two bodies just touch.
        /// Unmatched commands return moveCharaPosition unchanged.
        /// </summary>
        public static Vector3 GetMoveToPositionAtSequence(Vector3 moveCharaPosition, Vector3 moveCharaForward, Vector3 startMoveCharaPosition, float moveCharaRange, Transform userTransform, float userCharaRange, Transform targetTransform, float targetCharaRange, List<BattleCharacter> linkMemberList, ExcelDefine.BattleSequenceCommandMove moveType, float distance1, float distance2)
        {
            // Compass cases use the camera's forward and right rather than world axes, so "north"
            // means away from the camera. These vectors are not flattened here, so a pitched
            // camera also shifts the height.
            Transform transCamera = MainCameraManager.instance.transCamera;
            // The default result is the current position, so a member case with no linked members
            // leaves the character where it is.
            Vector3 movePosition = moveCharaPosition;
            switch (moveType)
            {
                // Return ignores both distances and goes straight back to the recorded start
                // point.
                case ExcelDefine.BattleSequenceCommandMove.Return:
                    movePosition = startMoveCharaPosition;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.SelfFront:
                    // Self cases add no collision range; a non-positive distance1 falls back to
                    // the SETSUNA_STOCK_POINT constant measured from the mover itself.
                    if (distance1 > 0f)
                    {
                        movePosition += moveCharaForward * distance1;
                    }
                    else
                    {
                        movePosition += moveCharaForward * SETSUNA_STOCK_POINT;
                    }
                    break;
                case ExcelDefine.BattleSequenceCommandMove.SelfBack:
                    if (distance1 > 0f)
                    {
                        movePosition -= moveCharaForward * distance1;
                    }
                    else
                    {
                        movePosition -= moveCharaForward * SETSUNA_STOCK_POINT;
                    }
                    break;
                case ExcelDefine.BattleSequenceCommandMove.Target:
                    // A positive distance1 becomes a gap beyond the target's edge; zero, negative
                    // or NaN fall to the touching distance. For example, with moveCharaRange 1 and
                    // targetCharaRange 0.5, distance1 0 gives 1.5 and distance1 2 gives 2.5.
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    // Stands on the line between the target and the mover's current spot. For
                    // example, with the target at the origin, the mover at (3,0,4) and a distance
                    // of 1.5, the unit vector from mover to target is (-0.6,0,-0.8). The result is
                    // then (0.9,0,1.2), 1.5 units from the target on the mover's side.
                    movePosition = targetTransform.position - (targetTransform.position - moveCharaPosition).normalized * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetStraight:
                    {
                        distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                        // Unlike Target, this adds a flat XZ direction to the target's position
                        // instead of subtracting a full 3D one, so the height of the mover's start
                        // point does not tilt the result.
                        Vector3 directionXZ = moveCharaPosition.GetDirectionXZ(targetTransform.position);
                        movePosition = targetTransform.position + directionXZ * distance1;
                        break;
                    }
                case ExcelDefine.BattleSequenceCommandMove.TargetFront:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    // TargetFront and TargetBack use the target's own facing, so the result turns
                    // with the target and not with the camera.
                    movePosition = targetTransform.position + targetTransform.forward * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetBack:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    movePosition = targetTransform.position + -targetTransform.forward * distance1;
                    break;
                // Single-axis compass cases apply only distance1 along camera forward or right;
                // distance2 is ignored.
                case ExcelDefine.BattleSequenceCommandMove.TargetNorth:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    movePosition = targetTransform.position + transCamera.forward * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetSouth:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    movePosition = targetTransform.position + -transCamera.forward * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetWest:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    movePosition = targetTransform.position + -transCamera.right * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetEast:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    movePosition = targetTransform.position + transCamera.right * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetNorthWest:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    // Diagonals resolve each axis separately: distance1 along camera forward or
                    // back and distance2 along camera right or left. Each gets the same default,
                    // so the corner point is farther from the target than either single-axis
                    // distance.
                    distance2 = ((!(distance2 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance2 + targetCharaRange));
                    movePosition = targetTransform.position + transCamera.forward * distance1 + -transCamera.right * distance2;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetNorthEast:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    distance2 = ((!(distance2 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance2 + targetCharaRange));
                    movePosition = targetTransform.position + transCamera.forward * distance1 + transCamera.right * distance2;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetSouthWest:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    distance2 = ((!(distance2 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance2 + targetCharaRange));
                    movePosition = targetTransform.position + -transCamera.forward * distance1 + -transCamera.right * distance2;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.TargetSouthEast:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance1 + targetCharaRange));
                    distance2 = ((!(distance2 > 0f)) ? (moveCharaRange + targetCharaRange) : (distance2 + targetCharaRange));
                    movePosition = targetTransform.position + -transCamera.forward * distance1 + transCamera.right * distance2;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.UserFront:
                    // User cases follow the target rule, but use the user's range and the user's
                    // own forward vector.
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + userCharaRange) : (distance1 + userCharaRange));
                    movePosition = userTransform.position + userTransform.forward * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.UserBack:
                    distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + userCharaRange) : (distance1 + userCharaRange));
                    movePosition = userTransform.position + -userTransform.forward * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.Member1Front:
                    // Only the first linked member is used. With a null or empty list, the command
                    // is skipped and the mover stays put.
                    if (!linkMemberList.IsNullOrEmpty() && linkMemberList.Count >= 1)
                    {
                        Transform memberTransform = linkMemberList[0].transform;
                        // The member's collision range is raised to at least
                        // DEFAULT_BATTLE_CHARA_RANGE, so a member with a small or zero range is
                        // still spaced like a normal character.
                        float memberRange = ((!(linkMemberList[0].charaStatus.collisionRange > DEFAULT_BATTLE_CHARA_RANGE)) ? DEFAULT_BATTLE_CHARA_RANGE : linkMemberList[0].charaStatus.collisionRange);
                        distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + memberRange) : (distance1 + memberRange));
                        movePosition = memberTransform.position + memberTransform.forward * distance1;
                    }
                    break;
                case ExcelDefine.BattleSequenceCommandMove.Member1Back:
                    if (!linkMemberList.IsNullOrEmpty() && linkMemberList.Count >= 1)
                    {
                        Transform memberTransform = linkMemberList[0].transform;
                        float memberRange = ((!(linkMemberList[0].charaStatus.collisionRange > DEFAULT_BATTLE_CHARA_RANGE)) ? DEFAULT_BATTLE_CHARA_RANGE : linkMemberList[0].charaStatus.collisionRange);
                        distance1 = ((!(distance1 > 0f)) ? (moveCharaRange + memberRange) : (distance1 + memberRange));
                        movePosition = memberTransform.position + -memberTransform.forward * distance1;
                    }
                    break;
                case ExcelDefine.BattleSequenceCommandMove.CenterNorth:
                    // Centre cases use distance1 as given, with no collision range and no default.
                    // A distance of 0 places the character exactly on the battle centre.
                    movePosition = BattleManager.instance.battleCenterPosition + transCamera.forward * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.CenterSouth:
                    movePosition = BattleManager.instance.battleCenterPosition + -transCamera.forward * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.CenterWest:
                    movePosition = BattleManager.instance.battleCenterPosition + -transCamera.right * distance1;
                    break;
                case ExcelDefine.BattleSequenceCommandMove.CenterEast:
                    movePosition = BattleManager.instance.battleCenterPosition + transCamera.right * distance1;
                    break;
            }
            return movePosition;
        }

        /// <summary>
        /// Returns a world point for the character to face for one spin command, not an angle.
        /// Unmatched spin types return the character's own position.
        /// </summary>
        public static Vector3 GetSpinToPositionAtSequence(Vector3 spinCharaPosition, Vector3 startCharaAngle, Transform userTransform, Transform targetTransform, ExcelDefine.BattleSequenceCommandSpin spinType)
        {
            Vector3 result = spinCharaPosition;
            switch (spinType)
            {
                case ExcelDefine.BattleSequenceCommandSpin.Return:
                    // Return builds a point one unit ahead of the character along the recorded
                    // start angle, so facing it restores that angle.
                    result = spinCharaPosition.AddLocalPositionOffset(startCharaAngle, 0f, 0f, 1f);
                    break;
                case ExcelDefine.BattleSequenceCommandSpin.Target:
                    result = targetTransform.position;
                    break;
                case ExcelDefine.BattleSequenceCommandSpin.UserBack:
                    // A point 10 units behind the user, so facing it turns the character the same
                    // way the user faces.
                    result = userTransform.position + userTransform.forward * -10f;
                    break;
                case ExcelDefine.BattleSequenceCommandSpin.Center:
                    result = BattleManager.instance.battleCenterPosition;
                    break;
                case ExcelDefine.BattleSequenceCommandSpin.UserSouth:
                    {
                        Transform transCamera = MainCameraManager.instance.transCamera;
                        // UserSouth offsets from the user toward the camera by
                        // DEFAULT_BATTLE_COLLISION_HEIGHT, and uses that constant as a distance
                        // here.
                        result = userTransform.position + -transCamera.forward * DEFAULT_BATTLE_COLLISION_HEIGHT;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when collision data exists for the id and every value entry's hit
        /// target is either 0 or equal to checkTarget. An id with no data gives false, and data
        /// with an empty value list gives true.
        /// </summary>
        public static bool IsCollisionHitTarget(string collisionId, ExcelDefine.BattleCollisionHitTarget checkTarget)
        {
            MstBattleCollisionData.Param battleCollisionData = MasterDataManager.instance.GetBattleCollisionData(collisionId);
            if (battleCollisionData == null)
            {
                return false;
            }
            for (int i = 0; i < battleCollisionData.m_valueParamList.Count; i++)
            {
                ExcelDefine.BattleCollisionHitTarget hitTarget = (ExcelDefine.BattleCollisionHitTarget)battleCollisionData.m_valueParamList[i].m_hitTarget;
                // A hit target of 0 counts as a wildcard. For example, entries [0, Rival] checked
                // against Rival pass, but checked against Party they fail at the second entry.
                if (hitTarget != 0 && hitTarget != checkTarget)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Swaps the side of a hit target, Party with Rival and TargetParty with TargetRival. Every
        /// other value, including 0, comes back unchanged.
        /// </summary>
        public static ExcelDefine.BattleCollisionHitTarget ReverseCollisionHitTargetType(ExcelDefine.BattleCollisionHitTarget nowHitTarget)
        {
            switch (nowHitTarget)
            {
                case ExcelDefine.BattleCollisionHitTarget.Party:
                    return ExcelDefine.BattleCollisionHitTarget.Rival;
                case ExcelDefine.BattleCollisionHitTarget.Rival:
                    return ExcelDefine.BattleCollisionHitTarget.Party;
                case ExcelDefine.BattleCollisionHitTarget.TargetParty:
                    return ExcelDefine.BattleCollisionHitTarget.TargetRival;
                case ExcelDefine.BattleCollisionHitTarget.TargetRival:
                    return ExcelDefine.BattleCollisionHitTarget.TargetParty;
                default:
                    return nowHitTarget;
            }
        }

        /// <summary>
        /// Computes a collision's spawn point in two independent steps. The anchor comes from
        /// m_startPosition and the rotation from m_startAngle, so a collision can sit on the target
        /// while its offsets follow the user's facing. The (m_posX, m_posY, m_posZ) offset is then
        /// applied through AddLocalPositionOffset with that rotation.
        /// </summary>
        public static Vector3 GetCollisionStartPosition(MstBattleCollisionData.BaseParam baseParam, Transform userTransform, Transform targetTransform, bool isSimulate = false, bool isInvisibleSimulate = false)
        {
            Vector3 result;
            switch ((ExcelDefine.BattleCollisionParent)baseParam.m_startPosition)
            {
                case ExcelDefine.BattleCollisionParent.User:
                    result = userTransform.position;
                    break;
                case ExcelDefine.BattleCollisionParent.Target:
                    // In simulation, when the simulator's character is aimed at this target, the
                    // target anchor is replaced by the user. Unknown codes fall back to the
                    // screen-centre world point.
                    if (isSimulate && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget == targetTransform)
                    {
                        result = userTransform.position;
                        break;
                    }
                    result = targetTransform.position;
                    break;
                case ExcelDefine.BattleCollisionParent.Center:
                    result = MainCameraManager.instance.screenCenterWorldPosition;
                    break;
                case ExcelDefine.BattleCollisionParent.Random:
                    result = GetRandomPositionAtBattleRange();
                    break;
                default:
                    result = MainCameraManager.instance.screenCenterWorldPosition;
                    break;
            }
            Vector3 localRotation;
            // This rotation selection is repeated in GetCollisionStartAngle, so the two must be
            // changed together to keep the spawn offset and the spawn angle in agreement. Centre
            // and Random give a zero rotation, so their offsets are not turned by any character's
            // facing.
            switch ((ExcelDefine.BattleCollisionParent)baseParam.m_startAngle)
            {
                case ExcelDefine.BattleCollisionParent.User:
                    // In simulation, the user angle is replaced by a flat look toward the target
                    // when the two differ and the simulator is not aimed at that target. The XZ
                    // distance check keeps a zero-length direction out of LookRotation.
                    if (isSimulate && userTransform != targetTransform && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget != targetTransform && targetTransform.DistanceXZ(userTransform, false) > 0f)
                    {
                        localRotation = Quaternion.LookRotation(userTransform.GetDirectionXZ(targetTransform, false)).eulerAngles;
                    }
                    else
                    {
                        localRotation = userTransform.eulerAngles;
                    }
                    break;
                case ExcelDefine.BattleCollisionParent.Target:
                    if (isSimulate && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget == targetTransform)
                    {
                        localRotation = userTransform.eulerAngles;
                        break;
                    }
                    localRotation = targetTransform.eulerAngles;
                    break;
                default:
                    localRotation = Common.VECTOR3_ZERO;
                    break;
            }
            // For example, a user anchor at (0,0,0) facing yaw 90, with posZ 2, gives a point in
            // front of the user if AddLocalPositionOffset rotates the offset by the given angles.
            return result.AddLocalPositionOffset(localRotation, baseParam.m_posX, baseParam.m_posY, baseParam.m_posZ);
        }

        /// <summary>
        /// Returns a yaw-only spawn angle. The base angle is chosen the same way as the rotation in
        /// GetCollisionStartPosition, then m_angleY is added.
        /// </summary>
        public static Vector3 GetCollisionStartAngle(MstBattleCollisionData.BaseParam baseParam, Transform userTransform, Transform targetTransform, bool isSimulate = false, bool isInvisibleSimulate = false)
        {
            Vector3 result;
            switch ((ExcelDefine.BattleCollisionParent)baseParam.m_startAngle)
            {
                case ExcelDefine.BattleCollisionParent.User:
                    if (isSimulate && userTransform != targetTransform && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget != targetTransform && targetTransform.DistanceXZ(userTransform, false) > 0f)
                    {
                        result = Quaternion.LookRotation(userTransform.GetDirectionXZ(targetTransform, false)).eulerAngles;
                    }
                    else
                    {
                        result = userTransform.eulerAngles;
                    }
                    break;
                case ExcelDefine.BattleCollisionParent.Target:
                    if (isSimulate && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget == targetTransform)
                    {
                        result = userTransform.eulerAngles;
                        break;
                    }
                    result = targetTransform.eulerAngles;
                    break;
                default:
                    result = Common.VECTOR3_ZERO;
                    break;
            }
            // For example, a user yaw of 90 with m_angleY 30 gives (0,120,0). Only a non-zero
            // m_angleY is added.
            if (!baseParam.m_angleY.SafeEquals(0f))
            {
                result.y += baseParam.m_angleY;
            }
            // Pitch and roll are cleared after the yaw offset, so a tilted user or target never
            // tilts the collision.
            result.x = 0f;
            result.z = 0f;
            return result;
        }

        /// <summary>
        /// Finds the end of a straight collision move. The anchor and rotation come from the parent
        /// type in m_moveParam1, and the offsets in m_moveParam4 to m_moveParam6 are applied in
        /// that rotation. The point is then pushed m_moveParam3 farther along the line from fromPos
        /// through it, so the collision passes beyond its anchor rather than stopping on it.
        /// </summary>
        public static Vector3 GetCollisionLinerMoveToPosition(MstBattleCollisionData.MoveParam moveParam, Transform userTransform, Transform targetTransform, Vector3 fromPos, Vector3? randomToPos = null, bool isSimulate = false, bool isInvisibleSimulate = false)
        {
            ExcelDefine.BattleCollisionParent parentType = (ExcelDefine.BattleCollisionParent)moveParam.m_moveParam1;
            float moveDistance = moveParam.m_moveParam3;
            float offsetX = moveParam.m_moveParam4;
            float offsetY = moveParam.m_moveParam5;
            float offsetZ = moveParam.m_moveParam6;
            Vector3 toPosition;
            Vector3 localRotation;
            switch (parentType)
            {
                case ExcelDefine.BattleCollisionParent.User:
                    toPosition = userTransform.position;
                    if (isSimulate && userTransform != targetTransform && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget != targetTransform && targetTransform.DistanceXZ(userTransform, false) > 0f)
                    {
                        localRotation = Quaternion.LookRotation(userTransform.GetDirectionXZ(targetTransform, false)).eulerAngles;
                    }
                    else
                    {
                        localRotation = userTransform.eulerAngles;
                    }
                    break;
                case ExcelDefine.BattleCollisionParent.Target:
                    if (isSimulate && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget == targetTransform)
                    {
                        toPosition = userTransform.position;
                        localRotation = userTransform.eulerAngles;
                    }
                    else
                    {
                        toPosition = targetTransform.position;
                        localRotation = targetTransform.eulerAngles;
                    }
                    break;
                case ExcelDefine.BattleCollisionParent.Random:
                    // With no precomputed random point, the Random case falls back to the user's
                    // position and uses no rotation.
                    toPosition = ((!randomToPos.HasValue) ? userTransform.position : randomToPos.Value);
                    localRotation = Common.VECTOR3_ZERO;
                    break;
                default:
                    toPosition = MainCameraManager.instance.screenCenterWorldPosition;
                    localRotation = Common.VECTOR3_ZERO;
                    break;
            }
            Vector3 offsetPosition = toPosition.AddLocalPositionOffset(localRotation, offsetX, offsetY, offsetZ);
            Vector3 direction = fromPos.GetDirection(offsetPosition);
            // If GetDirection yields a unit vector, fromPos (0,0,0) and an offset point (0,0,5)
            // with moveDistance 3 end at (0,0,8).
            Vector3 result = offsetPosition + direction * moveDistance;
            return result;
        }

        /// <summary>
        /// Finds the end of a fan-shaped or straight collision move. It starts from the user's
        /// facing, or, in simulation, a flat look toward the target under the same conditions as
        /// above. It turns that by m_moveParam4 degrees of yaw and steps m_moveParam3 units from
        /// fromPos.
        /// </summary>
        public static Vector3 GetCollisionWayMoveToPosition(MstBattleCollisionData.MoveParam moveParam, Transform userTransform, Transform targetTransform, Vector3 fromPos, bool isSimulate = false, bool isInvisibleSimulate = false)
        {
            float moveDistance = moveParam.m_moveParam3;
            float angleOffset = moveParam.m_moveParam4;
            Vector3 angle;
            if (isSimulate && userTransform != targetTransform && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget != targetTransform && targetTransform.DistanceXZ(userTransform, false) > 0f)
            {
                angle = Quaternion.LookRotation(userTransform.GetDirectionXZ(targetTransform, false)).eulerAngles;
            }
            else
            {
                angle = userTransform.eulerAngles;
            }
            // Only yaw is offset, while any pitch or roll in the user's Euler angles is kept and
            // tilts the path. For example, yaw 0 plus an offset of 90 with distance 4 moves
            // fromPos by (4,0,0).
            angle.y += angleOffset;
            Vector3 result = fromPos + Quaternion.Euler(angle) * Vector3.forward * moveDistance;
            return result;
        }

        /// <summary>
        /// Returns the endpoint of a curved collision move: the plain anchor for the parent type in
        /// m_moveParam1, with no offsets or rotation. Random uses randomToPos, or the user's
        /// position when none is given.
        /// </summary>
        public static Vector3 GetCollisionCurveMoveToPosition(MstBattleCollisionData.MoveParam moveParam, Transform userTransform, Transform targetTransform, Vector3? randomToPos, bool isSimulate = false, bool isInvisibleSimulate = false)
        {
            ExcelDefine.BattleCollisionParent parentType = (ExcelDefine.BattleCollisionParent)moveParam.m_moveParam1;
            Vector3 result;
            switch (parentType)
            {
                case ExcelDefine.BattleCollisionParent.User:
                    result = userTransform.position;
                    break;
                case ExcelDefine.BattleCollisionParent.Target:
                    if (isSimulate && BattleManager.instance.GetBattleCharaSimulator(isInvisibleSimulate).simulateBattleChara.transformTarget == targetTransform)
                    {
                        result = userTransform.position;
                        break;
                    }
                    result = targetTransform.position;
                    break;
                case ExcelDefine.BattleCollisionParent.Random:
                    result = ((!randomToPos.HasValue) ? userTransform.position : randomToPos.Value);
                    break;
                default:
                    result = MainCameraManager.instance.screenCenterWorldPosition;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds the bend point of a curve. It starts at a point m_moveParam5 of the way from
        /// fromPos to toPos, then lifts it by twice m_moveParam3 along the up vector, rolled about
        /// the travel direction by m_moveParam4 degrees.
        /// </summary>
        public static Vector3 GetCollisionCurveMoveCenterPosition(MstBattleCollisionData.MoveParam moveParam, Vector3 fromPos, Vector3 toPos)
        {
            float curveHeight = moveParam.m_moveParam3;
            float curveAngle = moveParam.m_moveParam4;
            float lerpRate = moveParam.m_moveParam5;
            Vector3 result = Vector3.Lerp(fromPos, toPos, lerpRate);
            Quaternion rotation = Quaternion.LookRotation(fromPos.GetDirection(toPos));
            Vector3 eulerAngles = rotation.eulerAngles;
            // Only roll is replaced; yaw and pitch keep following the travel direction. For
            // example, from (0,0,0) to (0,0,10) at rate 0.5 with height 1 gives (0,2,5) at angle 0
            // and (2,0,5) at angle 90.
            eulerAngles.z = 0f - curveAngle;
            rotation = Quaternion.Euler(eulerAngles);
            // The configured height is doubled before it is applied, so the returned point lies
            // twice as far from the chord as m_moveParam3.
            curveHeight *= 2f;
            result += rotation * Vector3.up * curveHeight;
            return result;
        }

        /// <summary>
        /// Places a point on a flat circle around centerPosition. Angle 0 lies along +Z and 90
        /// along +X, so increasing angles go clockwise seen from above. For example, range 2 at 90
        /// degrees gives center + (2,0,0).
        /// </summary>
        public static Vector3 GetCollisionCircleMovePosition(Vector3 centerPosition, float range, float angle)
        {
            float radian = angle * Mathf.Deg2Rad;
            float offsetX = Mathf.Sin(radian) * range;
            float offsetZ = Mathf.Cos(radian) * range;
            return centerPosition + new Vector3(offsetX, 0f, offsetZ);
        }

        /// <summary>
        /// Estimates a circle's circumference by summing straight chords between sample points
        /// spaced 1/accuracy of a turn. With range 1 and accuracy 100 the result is close to 6.28,
        /// and finer accuracy brings it nearer 2πr.
        /// </summary>
        public static float GetCircleMoveDistance(float range, float accuracy = 100f)
        {
            float step = 1f / accuracy;
            float rate = 0f;
            Vector3 prevPosition = Common.VECTOR3_ZERO;
            Vector3 nextPosition;
            float totalDistance = 0f;
            while (rate <= 1f)
            {
                // The step is added before sampling, so the first sample is already one step past
                // angle 0.
                rate += step;
                nextPosition = GetCollisionCircleMovePosition(Common.VECTOR3_ZERO, range, 360f * rate);
                // The origin doubles as "no previous point", so the first sample contributes no
                // chord. A range of 0 keeps every point at the origin and returns 0.
                if (prevPosition.magnitude != Common.VECTOR3_ZERO.magnitude)
                {
                    totalDistance += Vector3.Distance(prevPosition, nextPosition);
                }
                prevPosition = nextPosition;
            }
            return totalDistance;
        }

        /// <summary>
        /// Applies a damage hit outside a normal collision. It first rolls any setsuna add-debuffs,
        /// then wraps damagePower in a one-off ValueParam. It combines the user's passive
        /// power-manage entries with the setsuna ones, reads any defence cut, and hands everything
        /// to ApplyBattleCollisionDamage.
        /// </summary>
        public static void ApplySimpleDamage(BattleCharacter userChara, BattleCharacter hitChara, string counterSetsunaId, ExcelDefine.BattleCollisionValue damageType, int damagePower, MstSetsunaSystemData.Param setsunaData)
        {
            // Only the physical, magical, special and fixed damage types go on; every other value
            // type returns without any effect, including the debuff roll.
            if (damageType != ExcelDefine.BattleCollisionValue.PhysicalDamage && damageType != ExcelDefine.BattleCollisionValue.MagicalDamage && damageType != ExcelDefine.BattleCollisionValue.SpecialDamage && damageType != ExcelDefine.BattleCollisionValue.FixDamage && damageType != ExcelDefine.BattleCollisionValue.MagicalDamage)
            {
                return;
            }
            bool isAddDebuffImmuneAll = false;
            Dictionary<string, string[]> addDebuffIdAndRatioDic = GetAddDebuffIdAndRatioDic(BattleManager.instance.availableSetsunaList, setsunaData);
            if (addDebuffIdAndRatioDic != null)
            {
                // The immunity flag is set only when debuff data exists and ApplySetsunaAddDebuff
                // returns false. It is then passed on to the damage call.
                isAddDebuffImmuneAll = !ApplySetsunaAddDebuff(userChara, hitChara, addDebuffIdAndRatioDic);
            }
            // The entry is filled in code instead of read from master data. Slot 0 holds the
            // damage power and slots 1 to 3 hold the fixed strings shown.
            MstBattleCollisionData.ValueParam valueParam = new MstBattleCollisionData.ValueParam();
            valueParam.m_valueType = (int)damageType;
            valueParam.m_valueParam[0] = damagePower.ToString();
            valueParam.m_valueParam[1] = 1.ToString();
            valueParam.m_valueParam[2] = (-1).ToString();
            valueParam.m_valueParam[3] = 1f.ToString();
            List<MstBattleCollisionData.ValueParam> powerManageList = BattleManager.instance.GetPassivePowerManageParamList(userChara);
            // The setsuna power-manage entries are appended to the passive list through
            // SafeAddRange, with 64 as passed.
            powerManageList = powerManageList.SafeAddRange(GetPowerManageList(BattleManager.instance.availableSetsunaList, setsunaData), 64);
            GetCutDefenceValue(BattleManager.instance.availableSetsunaList, setsunaData, out var cutDefenceType, out var cutDefenceRate);
            // Most trailing arguments are fixed literals for this path; only the debuff immunity
            // flag, the counter setsuna id and the defence-cut values vary per call.
            ApplyBattleCollisionDamage(userChara, hitChara, valueParam, powerManageList, setsunaData, null, counterSetsunaId, cutDefenceType, cutDefenceRate, false, false, 0f, 1, 0f, 0, 0, isAddDebuffImmuneAll, ExcelDefine.BattleCollisionValue.None, false, 0, -1);
        }
    }
}
