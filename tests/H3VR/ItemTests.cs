/*
 * Tests item scripts that read one piece of state each frame and mirror it onto other objects:
 * visibility in the hierarchy, a rotation across 45 degrees, a round's chambered and spent flags,
 * which attachment mounts of a handgun are filled, which hand holds a bolt, and two slide angles
 * on a scope. Each test sets the fields by hand, calls Engine.Step once for each frame it needs,
 * then checks the mirrored state. Pistol builds a fully fitted handgun by reflection so the mount
 * tests can strip parts from it.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

namespace Tests.H3VR
{
    public class ItemTests : SceneTest
    {
        [Fact]
        public void ControlEnableCopiesVisibilityInHierarchy()
        {
            var script = Add<Control_Enable>();
            var parent = new GameObject("parent");
            script.objToRead = new GameObject("read");
            script.objToRead.transform.parent = parent.transform;
            script.objToAffect = new GameObject("affect");

            // Only the parent is turned off and read keeps activeSelf true, so affect follows read
            // only if the script goes by visibility in the hierarchy.
            parent.SetActive(false);
            Engine.Step();
            Assert.False(script.objToAffect.activeSelf);
            parent.SetActive(true);
            Engine.Step();
            Assert.True(script.objToAffect.activeSelf);
        }

        [Fact]
        public void ControlComponentSwapsObjectsAcross45Degrees()
        {
            var script = Add<control_component>();
            script.Comp = new GameObject("comp");
            script.Comp2 = new GameObject("comp2");
            // At 60 degrees Comp is hidden and Comp2 shown; at 10 degrees the two swap.
            script.Rot = Turned(60);

            Engine.Step();
            Assert.Equal((false, true), (script.Comp.activeSelf, script.Comp2.activeSelf));
            Turn(script.Rot, 10);
            Engine.Step();
            Assert.Equal((true, false), (script.Comp.activeSelf, script.Comp2.activeSelf));
        }

        [Fact]
        public void EnableIfDisabledFollowsRoundState()
        {
            var script = Add<EnableIfDisabled>();
            script.Bullet = Add<FVRFireArmRound>();
            script.Obj = new GameObject("obj");
            script.Renderer = new GameObject("renderer");
            script.Obj.SetActive(false);
            // A chambered, unspent round keeps Obj off and Renderer on; once it is spent and out
            // of the chamber, Obj turns on and Renderer off.
            script.Bullet.IsChambered = true;

            Engine.Step();
            Assert.Equal((false, true), (script.Obj.activeSelf, script.Renderer.activeSelf));
            script.Bullet.IsSpent = true;
            script.Bullet.IsChambered = false;
            Engine.Step();
            Assert.Equal((true, false), (script.Obj.activeSelf, script.Renderer.activeSelf));
        }

        DisableInterfaceAndcolliders Pistol()
        {
            var script = Add<DisableInterfaceAndcolliders>();
            script.gun = Add<Handgun>();
            script.gun.Magazine = Add<FVRFireArmMagazine>();
            script.safetyrot = Turned(30);
            // Every public mount field gets a mount named after the field with one part in it, and
            // every Collider field gets a box collider, so new fields of either type are covered
            // without editing this helper.
            foreach (var f in typeof(DisableInterfaceAndcolliders).GetFields())
            {
                if (f.FieldType == typeof(FVRFireArmAttachmentMount))
                {
                    var mount = Add<FVRFireArmAttachmentMount>(f.Name);
                    mount.Attachments.Add(new GameObject("part"));
                    f.SetValue(script, mount);
                }
                else if (f.FieldType == typeof(Collider))
                {
                    var col = Add<BoxCollider>(f.Name);
                    // The colliders start disabled so the tests can show which ones the script
                    // turns on.
                    col.enabled = false;
                    f.SetValue(script, col);
                }
            }
            return script;
        }

        [Fact]
        public void FullyBuiltPistolHasItsCollidersAndKeepsMagazineAndSafety()
        {
            var script = Pistol();

            Engine.Step();
            Assert.True(script.springcol.enabled && script.slidecol.enabled && script.safetycol.enabled);
            Assert.NotNull(script.gun.Magazine);
            Assert.False(script.gun.m_isSafetyEngaged);
            // The safety lever keeps its 30 degrees while every mount is filled.
            Assert.Equal(30, script.safetyrot.transform.localEulerAngles.x, 3);
        }

        [Fact]
        public void EmptyMountsGateTheirParts()
        {
            var script = Pistol();
            // With the maglatch, hammer and trigger mounts empty, one frame must drop the
            // magazine, turn off the slide collider, engage the safety and set safetyrot back to
            // 0, while the spring and safety colliders stay on.
            script.maglatch.Attachments.Clear();
            script.hammer.Attachments.Clear();
            script.trigger.Attachments.Clear();

            Engine.Step();
            Assert.Null(script.gun.Magazine);
            Assert.Equal((true, false, true), (script.springcol.enabled, script.slidecol.enabled, script.safetycol.enabled));
            Assert.True(script.gun.m_isSafetyEngaged);
            Assert.Equal(0, script.safetyrot.transform.localEulerAngles.x);

            // Emptying barrel and slide as well turns the spring and safety colliders off.
            script.barrel.Attachments.Clear();
            script.slide.Attachments.Clear();
            Engine.Step();
            Assert.Equal((false, false), (script.springcol.enabled, script.safetycol.enabled));
        }

        [Fact]
        public void LebelHandleMovesRightHandToRealBoltOncePerRearm()
        {
            var (right, _) = Player();
            var script = Add<LebelHandle>();
            script.fakeboltt = Add<Mac11_Stock>();
            script.realbolt = Add<BoltActionRifle_Handle>();
            script.fakebolt = new GameObject("fakebolt");
            right.ForceSetInteractable(script.fakeboltt);
            // The right hand starts out holding fakeboltt through a started interaction.
            script.fakeboltt.BeginInteraction(right);

            // The first frame runs with fakebolt still active, so no swap happens yet.
            Engine.Step();
            // Hiding fakebolt makes the next frame move the hand to realbolt and release
            // fakeboltt.
            script.fakebolt.SetActive(false);
            Engine.Step();
            Assert.Same(script.realbolt, right.CurrentInteractable);
            Assert.Same(right, script.realbolt.HeldBy);
            Assert.Null(script.fakeboltt.HeldBy);

            // Once the hand lets go, further frames must not grab realbolt again: the move happens
            // once per rearm.
            right.ForceSetInteractable(null);
            Engine.Step();
            Assert.Null(right.CurrentInteractable);
        }

        [Fact]
        public void SlideScopeSetsZoomAndRedDotFromSlides()
        {
            var script = Add<SlideScope>();
            script.Cam = Add<Camera>();
            script.Rend = Add<MeshRenderer>();
            // SlideRot at 40 degrees sets the field of view to 40, and SlideRot2 at 2 degrees
            // gives a red dot size of 8.
            script.SlideRot = Turned(40);
            script.SlideRot2 = Turned(2);

            Engine.Step();
            Assert.Equal(40, script.Cam.fieldOfView, 3);
            Assert.Equal(8, script.Rend.material.GetFloat("_RedDotSize"), 3);
        }
    }
}
