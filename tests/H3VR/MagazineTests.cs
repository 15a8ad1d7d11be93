/*
 * Tests magazine scripts that, from hand grips, rotations, round counts and follower positions,
 * hand the player's grip to a folding stock, eject the magazine, choose belt display data and move
 * belt parts. Gun builds any FVRFireArm type with a magazine, a follower, a round count and a
 * belt-box flag. Player from SceneTest supplies two hands whose Input.IsGrabbing the tests switch
 * between frames.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

namespace Tests.H3VR
{
    public class MagazineTests : SceneTest
    {
        static T Gun<T>(bool beltBox = false, int rounds = 10) where T : FVRFireArm
        {
            var gun = Add<T>("gun");
            gun.Magazine = Add<FVRFireArmMagazine>("mag");
            gun.Magazine.IsBeltBox = beltBox;
            gun.Magazine.m_numRounds = rounds;
            gun.Magazine.Follower = new GameObject("follower").transform;
            return gun;
        }

        [Fact]
        public void AutoGrabForcesEmptyGrippingHandOntoStockAndEjectsBeltBoxOnRelease()
        {
            var (right, _) = Player();
            var script = Add<AutoGrabMagWell>();
            script.gun = Gun<FVRFireArm>(beltBox: true);
            script.fold = Add<FVRFoldingStockYAxis>();
            // The rotation object is yawed 10 degrees.
            script.rot = Turned(0, 10);
            // The right hand grips with nothing in it, so the first frame must force it onto the
            // stock.
            right.Input.IsGrabbing = true;

            Engine.Step();
            Assert.Same(script.fold, right.CurrentInteractable);
            Assert.Same(right, script.fold.HeldBy);
            Assert.True(script.rightGrab);
            // A second frame with the grip still held keeps rightGrab set.
            Engine.Step();
            Assert.True(script.rightGrab);

            // Letting go of the grip with a belt box fitted ejects the magazine.
            right.Input.IsGrabbing = false;
            Engine.Step();
            Assert.Null(script.gun.Magazine);
        }

        [Fact]
        public void MagRotateGrabsWithBothHandsEjectsOnLeftReleaseAndZeroesRot()
        {
            var (right, left) = Player();
            var script = Add<MagRotate>();
            script.gun = Gun<FVRFireArm>();
            script.fold = Add<FVRFoldingStockYAxis>();
            script.rot = Turned(0, 20);
            // Both hands grip, and both must end up holding the stock while the magazine stays in.
            right.Input.IsGrabbing = left.Input.IsGrabbing = true;

            Engine.Step();
            Assert.Equal((script.fold, script.fold), (right.CurrentInteractable, left.CurrentInteractable));
            Assert.True(script.rightGrab && script.leftGrab);
            Assert.NotNull(script.gun.Magazine);

            // Releasing only the left hand ejects the magazine; rot's yaw returns to 0 one frame
            // later.
            left.Input.IsGrabbing = false;
            Engine.Step();
            Assert.Null(script.gun.Magazine);
            Engine.Step();
            Assert.Equal(0, script.rot.transform.localEulerAngles.y);
        }

        [Fact]
        public void BeltChangePicksDisplayDataByRotAndSetsMounts()
        {
            var script = Add<BeltChange>();
            script.gun2 = Add<OpenBoltReceiver>();
            script.data1 = Add<FVRFirearmBeltDisplayData>();
            script.data2 = Add<FVRFirearmBeltDisplayData>();
            script._Magpos = new GameObject("mag").transform;
            script._Boxpos = new GameObject("box").transform;
            // At 10 degrees data1 is chosen and the belt box and magazine mounts are set; at 50
            // degrees data2 is chosen.
            script.rot = Turned(10);

            Engine.Step();
            Assert.Same(script.data1, script.gun2.BeltDD);
            Assert.Equal((script._Boxpos, script._Magpos), (script.gun2.BeltBoxMountPos, script.gun2.MagazineMountPos));
            Turn(script.rot, 50);
            Engine.Step();
            Assert.Same(script.data2, script.gun2.BeltDD);
        }

        MagMani Mani(OpenBoltReceiver gun, float mountZ)
        {
            var script = Add<MagMani>();
            script.gun = gun;
            // mountZ is the roll of the mount object that MagMani reads.
            script.magmount = Turned(0, 0, mountZ);
            script.well = new GameObject("well");
            script.belt = new GameObject("belt");
            script.beltFollower = new GameObject("beltFollower");
            script.latch = new GameObject("latch");
            script.col = Add<BoxCollider>();
            script.col2 = Add<BoxCollider>();
            return script;
        }

        [Fact]
        public void MagManiDrivesBeltPartsFromLoadedMagazine()
        {
            var gun = Gun<OpenBoltReceiver>();
            gun.HasBelt = true;
            // The follower's z of 0.3 must be copied to beltFollower.
            gun.Magazine.Follower.localPosition = new Vector3(0, 0, 0.3f);
            // A belt gun, a 45-degree mount and ten rounds: both colliders go off and the belt is
            // shown.
            var script = Mani(gun, 45);

            Engine.Step();
            Assert.False(script.col.enabled);
            Assert.False(script.col2.enabled);
            Assert.True(script.belt.activeSelf);
            Assert.Equal(0.3f, script.beltFollower.transform.localPosition.z);
        }

        [Fact]
        public void MagManiEjectsEmptyMagazineUnder5DegreesAndResetsWell()
        {
            // No rounds and a mount at 0 degrees, under the 5-degree limit, take the eject path.
            var gun = Gun<OpenBoltReceiver>(rounds: 0);
            var script = Mani(gun, 0);
            script.col.enabled = false;
            // col starts disabled and beltFollower displaced, so one frame is seen to re-enable
            // col and reset beltFollower.
            script.beltFollower.transform.localPosition = Vector3.one;

            Engine.Step();
            Assert.True(script.col.enabled);
            Assert.Null(gun.Magazine);
            Assert.True(script.col2.enabled);
            Assert.False(script.belt.activeSelf);
            Assert.Equal(Vector3.zero, script.beltFollower.transform.localPosition);
            // The well only turns to 20 degrees on z on the second frame.
            Engine.Step();
            Assert.Equal(20, script.well.transform.localEulerAngles.z, 3);
        }
    }
}
