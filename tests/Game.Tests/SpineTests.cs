/*
 * NpcPlayer from GamePrimaryT18L4, placed beside a SkeletonGraphic, must play the one-shot
 * huidazhengque and then switch track 0 back to a looping daiji on its own.
 */
using Spine.Unity;
using UnityEngine;
using Xunit;
using NpcPlayer = GamePrimaryT18L4.NpcPlayer;

namespace Game.Tests
{
    public class SpineTests
    {
        [Fact]
        public void T18L4NpcGoesBackToIdleWhenItsOneShotCompletes()
        {
            GameHost.NewScene();
            // The character object as the lesson's prefab has it: the skeleton and the script on one object.
            GameObject go = new GameObject("NpcPlayer");
            go.AddComponent<SkeletonGraphic>();
            NpcPlayer npc = go.AddComponent<NpcPlayer>();
            // Instance already points at the component as soon as it has been added.
            Assert.Same(npc, NpcPlayer.Instance);

            npc.PlaySpine(NpcPlayer.SpineName.huidazhengque);
            float start = Time.time;
            // Half a second in, the one-shot must still be current on track 0.
            EngineLoop.RunFrames(1000, () => Time.time - start >= 0.5f);
            Assert.Equal("huidazhengque", npc.spine.AnimationState.GetCurrent(0).Animation.Name);

            Spine.TrackEntry current = null;
            EngineLoop.RunFrames(1000, () => (current = npc.spine.AnimationState.GetCurrent(0)).Animation.Name == "daiji");
            Assert.Equal("daiji", current.Animation.Name);
            Assert.True(current.Loop);
            // The switch to daiji lands 0.9 to 1.2 seconds after the start.
            Assert.InRange(Time.time - start, 0.9f, 1.2f);
        }
    }
}
